using Android.Runtime;
using AndroidX.ViewPager.Widget;

namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    /// <summary>
    /// A PageIndicator is responsible to show an visual indicator on the total views
    /// number and the current visible view.
    /// </summary>
    public interface IPageIndicator : ViewPager.IOnPageChangeListener, IJavaObject
    {
        /// <summary>
        /// Bind the indicator to a ViewPager.
        /// </summary>
        /// <param name="view"></param>
        void SetViewPager(ViewPager view);

        /// <summary>
        /// Bind the indicator to a ViewPager.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="initialPosition"></param>
        void SetViewPager(ViewPager view, int initialPosition);

        /// <summary>
        /// <p>Set the current page of both the ViewPager and indicator.</p>
        /// 
        /// <p>This <strong>must</strong> be used if you need to set the page before
        /// the views are drawn on screen (e.g., default start page).</p>
        /// </summary>
        /// <param name="item">The item to set current.</param>
        void SetCurrentItem(int item);

        /// <summary>
        /// Set a page change listener which will receive forwarded events.
        /// </summary>
        /// <param name="listener">The listener to bind to the indicator.</param>
        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        /// <summary>
        /// Notify the indicator that the fragment list has changed.
        /// </summary>
        void NotifyDataSetChanged();
    }
}
