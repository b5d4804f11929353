/*
 * Hosts one swappable content fragment inside a drawer layout, with a left and a right menu drawer
 * and a toolbar that carries an AppTitleBar. OnCreate picks the content: it reuses a fragment
 * saved in the state bundle if the subclass's IsContentValid accepts it, or else asks
 * GetRootFragment for one and commits it. SwitchContent, ChangeFragment and InitSlidingDrawer then
 * drive the fragment transactions and the drawer lock modes from the current Content's menu flags.
 * The open or closed state of each drawer is written in OnSaveInstanceState and reapplied by
 * RestoreMenuState. The Back key closes an open right drawer first, then lets Content consume it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Core.View;

using VELSANIA.UI.Main;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main
{
    public abstract class BaseSlidingActivity : AppCompatActivity
    {
        #region Constant params
        /// <summary>
        /// Bundle keys shared by OnSaveInstanceState (writer) and OnCreate / RestoreMenuState
        /// (readers); renaming one side alone silently drops the restored state.
        /// </summary>
        public const string BUNDLE_TAG_CONTENT          = "mContent";
        public const string BUNDLE_TAG_LEFT_MENU_OPEN   = "leftMenuOpen";
        public const string BUNDLE_TAG_RIGHT_MENU_OPEN  = "rightMenuOpen";
        #endregion

        #region Instance variables (private)
        /// <summary>
        /// Null until OnCreate finds it in the layout; InitSlidingDrawer checks this to return
        /// early, and the other drawer methods assume OnCreate has run.
        /// </summary>
        protected DrawerLayout mBaseDrawerLayout;
        private ActionBarDrawerToggle mBaseDrawerToggle;
        private FrameLayout mLeftMenuLayout;
        private FrameLayout mRightMenuLayout;
        private AndroidX.AppCompat.Widget.Toolbar mToolbar;
        #endregion

        #region Instance properties
        // 現在コンテンツ
        public ISlidingFragment Content { get; set; }

        // TitleAppBar
        public AppTitleBar TitleAppBar { get; set; }
        #endregion

        #region Constructor
        public BaseSlidingActivity()
        {
        }

        /// <summary>
        /// Binding constructor the Xamarin runtime uses when it wraps an existing Java instance.
        /// </summary>
        protected BaseSlidingActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        #region Event handlers
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            // Only the right drawer is checked here; with the left drawer open, Back goes straight
            // to HandleOnBackPressed.
            if (keyCode == Keycode.Back)
            {
                if (mBaseDrawerLayout.IsDrawerOpen(mRightMenuLayout))
                {
                    mBaseDrawerLayout.CloseDrawer(mRightMenuLayout);
                    return true;
                } else if (HandleOnBackPressed())
                {
                    return true;
                }
                else
                {
                    return base.OnKeyUp(keyCode, e);
                }
            }
            return base.OnKeyUp(keyCode, e);
        }

        public virtual bool HandleOnBackPressed()
        {
            // With no content yet, returns false so OnKeyUp falls through to the base handling of
            // Back.
            if (Content != null)
            {
                return Content.OnBackPressed();
            }

            return false;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Tracks whether a fragment transaction must add the content; it stays false only when
            // a valid fragment was restored.
            bool createContent = true;
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                // The fragment manager has already re-attached the saved fragment, so only the
                // reference is looked up here and no new transaction is needed.
                AndroidX.Fragment.App.Fragment fragment = SupportFragmentManager.GetFragment(savedInstanceState, BUNDLE_TAG_CONTENT);
                if (fragment != null && fragment is ISlidingFragment)
                {
                    Content = (ISlidingFragment)fragment;
                    createContent = false;
                }
            }

            // Also covers a restored fragment that the subclass rejects: a fresh root fragment
            // replaces it and the flag is set back to true.
            if (!IsContentValid(Content))
            {
                Content = GetRootFragment();
                Content.IsContentFragment = true;
                createContent = true;
            }

            // Must come before the FindViewById calls, which return views from this layout.
            SetContentView(Resource.Layout.base_activity_view);
            mBaseDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.basedrawer_layout);
            mLeftMenuLayout = FindViewById<FrameLayout>(Resource.Id.left_drawer);
            mRightMenuLayout = FindViewById<FrameLayout>(Resource.Id.right_drawer);
            mToolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            //Initialise AppTitleBar
            AppTitleBar titleAppBar = new AppTitleBar(this, null);
            mToolbar.AddView(titleAppBar);
            TitleAppBar = titleAppBar;

            SetSupportActionBar(mToolbar);

            // Passes 0 for both open/close description string resources.
            mBaseDrawerToggle = new ActionBarDrawerToggle(this, mBaseDrawerLayout, 0, 0);
            mBaseDrawerLayout.AddDrawerListener(mBaseDrawerToggle);
            mBaseDrawerToggle.SyncState();

            if (createContent)
            {
                // Uses CLEAR_BACK_STACK so that the root content starts with no back stack.
                ChangeFragment((AndroidX.Fragment.App.Fragment)Content, EChangeFragmentType.CLEAR_BACK_STACK, Content.FragmentManagerTag);
            }
        }
        #endregion

        #region Utility
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Stores whether each drawer is open at save time; RestoreMenuState reopens it after
            // recreation.
            outState.PutBoolean(BUNDLE_TAG_LEFT_MENU_OPEN, mBaseDrawerLayout.IsDrawerOpen(mLeftMenuLayout));
            outState.PutBoolean(BUNDLE_TAG_RIGHT_MENU_OPEN, mBaseDrawerLayout.IsDrawerOpen(mRightMenuLayout));
            AndroidX.Fragment.App.Fragment content = (AndroidX.Fragment.App.Fragment)Content;
            // PutFragment requires a fragment currently held by the fragment manager, so an
            // unattached Content is not saved, and OnCreate then falls back to GetRootFragment.
            if (content.IsAdded)
            {
                SupportFragmentManager.PutFragment(outState, BUNDLE_TAG_CONTENT, content);
            }
            content = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            if (mBaseDrawerToggle != null)
            {
                mBaseDrawerToggle.SyncState();
            }
            // Runs on every create; the null-bundle guard in RestoreMenuState makes it a no-op on
            // a first launch.
            RestoreMenuState(savedInstanceState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            RestoreMenuState(savedInstanceState);
        }

        protected void RestoreMenuState(Bundle savedInstanceState)
        {
            // Null on a first launch, so nothing is reopened.
            if (savedInstanceState == null)
            {
                return;
            }
            if (savedInstanceState.GetBoolean(BUNDLE_TAG_LEFT_MENU_OPEN))
            {
                mBaseDrawerLayout.OpenDrawer(mLeftMenuLayout);
            }
            if (savedInstanceState.GetBoolean(BUNDLE_TAG_RIGHT_MENU_OPEN))
            {
                mBaseDrawerLayout.OpenDrawer(mRightMenuLayout);
            }
        }

        protected abstract ISlidingFragment GetRootFragment();

        protected abstract bool IsContentValid(ISlidingFragment fragment);

        /// <summary>
        /// Plain Replace with Commit, not allowing state loss, used only to fill the drawer
        /// containers.
        /// </summary>
        private void InitializeFragment(AndroidX.Fragment.App.Fragment newFragment, int containerResourceId)
        {
            AndroidX.Fragment.App.FragmentTransaction localFragmentTransaction = SupportFragmentManager.BeginTransaction();
            localFragmentTransaction.Replace(containerResourceId, newFragment);
            localFragmentTransaction.Commit();
        }
        #endregion

        #region External interface
        public void SwitchContent(ISlidingFragment content, EChangeFragmentType type)
        {
            // The transaction is committed before Content is updated, so ShowToolbar and
            // InitSlidingDrawer read the new content's flags only after this call returns. The
            // left drawer is closed, but the right drawer is left as it is.
            ChangeFragment((AndroidX.Fragment.App.Fragment)content, type, content.FragmentManagerTag);
            Content = content;
            Content.IsContentFragment = true;
            mBaseDrawerLayout.CloseDrawer(mLeftMenuLayout);
        }

        /// <summary>
        /// All content changes go into base_container_layout; tag lets the fragment be found later
        /// by FragmentManagerTag.
        /// </summary>
        private void ChangeFragment(AndroidX.Fragment.App.Fragment fragment, EChangeFragmentType type, string tag = "")
        {
            AndroidX.Fragment.App.FragmentTransaction localFragmentTransaction = SupportFragmentManager.BeginTransaction();
            switch (type)
            {
                case EChangeFragmentType.REPLACE:
                    localFragmentTransaction.Replace(Resource.Id.base_container_layout, fragment, tag);
                    break;
                case EChangeFragmentType.ADD:
                    // Adds on top of the current fragment without removing it and without a back
                    // stack entry.
                    localFragmentTransaction.Add(Resource.Id.base_container_layout, fragment, tag);
                    break;
                case EChangeFragmentType.ADD_TO_BACK_STACK:
                    localFragmentTransaction.Replace(Resource.Id.base_container_layout, fragment, tag);
                    // A null name records an unnamed entry, so Back pops this replace and brings
                    // the previous fragment back.
                    localFragmentTransaction.AddToBackStack(null);
                    break;
                case EChangeFragmentType.CLEAR_BACK_STACK:
                    // The count is read once before the loop, so it pops every entry that existed
                    // at the start; e.g. 3 entries means 3 PopBackStack calls queued before the
                    // replace.
                    int cnt = SupportFragmentManager.BackStackEntryCount;
                    for (int i = 0; i < cnt; i++)
                    {
                        SupportFragmentManager.PopBackStack();
                    }
                    localFragmentTransaction.Replace(Resource.Id.base_container_layout, fragment, tag);
                    break;
            }
            // Lets the change commit even after the state has been saved; such a change can be
            // lost if the activity is then recreated.
            localFragmentTransaction.CommitAllowingStateLoss();
        }

        public void ShowToolbar(bool hasTitle)
        {
            // Shown when the content has either drawer or the caller wants a title. For example,
            // no left menu, no right menu and hasTitle false gives Gone.
            if ((Content.HasLeftMenu || Content.HasRightMenu) | hasTitle)
            {
                mToolbar.Visibility = ViewStates.Visible;
            } else
            {
                mToolbar.Visibility = ViewStates.Gone;
            }
        }

        public void HideToolbar()
        {
            mToolbar.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Does nothing before OnCreate has found the drawer layout; a drawer without a fragment is
        /// locked closed so it cannot be swiped open empty, and one with a fragment is unlocked.
        /// </summary>
        public void InitSlidingDrawer(ISlidingFragment fragment, bool hasOverflowMenu)
        {
            if (mBaseDrawerLayout == null)
            {
                return;
            }

            // The lock and menu flags come from Content, but the menu fragments come from the
            // fragment argument, so callers normally pass the current content.
            if (Content.HasLeftMenu)
            {
                AndroidX.Fragment.App.Fragment leftMenuFragment = fragment.GetLeftMenuFragment();
                InitializeFragment(leftMenuFragment, Resource.Id.left_drawer);
                mBaseDrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked, mLeftMenuLayout);
            } else
            {
                mBaseDrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, mLeftMenuLayout);
            }

            // An overflow menu alone can enable the right drawer; HasRightMenu is then rewritten
            // from whether the fragment actually supplies a right menu fragment.
            if (Content.HasRightMenu | hasOverflowMenu)
            {
                AndroidX.Fragment.App.Fragment rightMenuFragment = fragment.GetRightMenuFragment();
                if (rightMenuFragment != null)
                {
                    Content.HasRightMenu = true;
                    InitializeFragment(rightMenuFragment, Resource.Id.right_drawer);
                    mBaseDrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked, mRightMenuLayout);
                }
                else
                {
                    Content.HasRightMenu = false;
                    mBaseDrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, mRightMenuLayout);
                }
            } else
            {
                mBaseDrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, mRightMenuLayout);
            }
            // The home button and up arrow stay off; drawers are opened only through the toggle
            // methods or by swiping.
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            SupportActionBar.SetHomeButtonEnabled(false);
        }

        public void ToggleLeftMenu()
        {
            // Opens or closes the left drawer, then closes the right one if it is open, so that
            // after opening the left drawer the right one is shut.
            if (mBaseDrawerLayout.IsDrawerOpen(mLeftMenuLayout))
            {
                mBaseDrawerLayout.CloseDrawer(mLeftMenuLayout);
            }
            else
            {
                mBaseDrawerLayout.OpenDrawer(mLeftMenuLayout);
            }
            if (mBaseDrawerLayout.IsDrawerOpen(mRightMenuLayout))
            {
                mBaseDrawerLayout.CloseDrawer(mRightMenuLayout);
            }
        }

        public void CloseLeftMenu()
        {
            mBaseDrawerLayout.CloseDrawer(mLeftMenuLayout);
        }

        public void CreateTitleBarView(bool hasTitle)
        {
            if (hasTitle)
            {
                // Drops whatever the toolbar holds and puts in a new AppTitleBar, so earlier
                // references to TitleAppBar go stale; false leaves the toolbar unchanged.
                mToolbar.RemoveAllViews();
                AppTitleBar titleAppBar = new AppTitleBar(this, null);
                mToolbar.AddView(titleAppBar);
                TitleAppBar = titleAppBar;
            }
        }

        public void ToggleRightMenu()
        {
            // Mirror of ToggleLeftMenu: toggles the right drawer and closes the left one if it is
            // open.
            if (mBaseDrawerLayout.IsDrawerOpen(mRightMenuLayout))
            {
                mBaseDrawerLayout.CloseDrawer(mRightMenuLayout);
            }
            else
            {
                mBaseDrawerLayout.OpenDrawer(mRightMenuLayout);
            }
            if (mBaseDrawerLayout.IsDrawerOpen(mLeftMenuLayout))
            {
                mBaseDrawerLayout.CloseDrawer(mLeftMenuLayout);
            }
        }

        public void CloseRightMenu()
        {
            mBaseDrawerLayout.CloseDrawer(mRightMenuLayout);
        }

        /// <summary>
        /// Selects the transaction built by ChangeFragment; only ADD_TO_BACK_STACK records a back
        /// stack entry, and CLEAR_BACK_STACK first pops every existing one.
        /// </summary>
        public enum EChangeFragmentType
        {
            REPLACE,
            ADD,
            ADD_TO_BACK_STACK,
            CLEAR_BACK_STACK
        }

        #endregion
    }
}
