using System;

namespace Common.Helper
{
    /// <summary>
    /// Tells whether data fetched at the last refresh is still fresh.
    /// </summary>
    public class CacheManager
    {
        private DateTime mLastRefresh = DateTime.MinValue;

        /// <summary>How long fetched data stays fresh, in minutes.</summary>
        public int CacheDuration { get; set; }

        public bool IsExpired
        {
            get { return DateTime.Now - mLastRefresh >= TimeSpan.FromMinutes(CacheDuration); }
        }

        public void UpdateLastRefresh()
        {
            mLastRefresh = DateTime.Now;
        }

        public void ResetLastRefresh()
        {
            mLastRefresh = DateTime.MinValue;
        }
    }
}
