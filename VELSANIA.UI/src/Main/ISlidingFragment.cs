namespace VELSANIA.UI.Main
{
    /// <summary>
    /// A screen shown as the content of the sliding activity, with its left and right menus.
    /// </summary>
    public interface ISlidingFragment
    {
        bool IsContentFragment { get; set; }

        bool HasLeftMenu { get; set; }

        bool HasRightMenu { get; set; }

        bool HasOverflowMenu { get; set; }

        string FragmentManagerTag { get; set; }

        /// <summary>True when the back key was used by the screen.</summary>
        bool OnBackPressed();

        void NotifyClosed();

        AndroidX.Fragment.App.Fragment GetLeftMenuFragment();

        AndroidX.Fragment.App.Fragment GetRightMenuFragment();
    }
}
