namespace Common.Helper
{
    /// <summary>
    /// The cache setting of a plugin's listing: how long fetched data stays fresh. No part of this
    /// code keeps a refresh time, so a reset has nothing to clear.
    /// </summary>
    public class CacheManager
    {
        /// <summary>How long fetched data stays fresh, in minutes.</summary>
        public int CacheDuration { get; set; }

        public void ResetLastRefresh()
        {
        }
    }
}
