/*
 * Serves as the common base for app fragments. It keeps wizard flags, menu flags and title bar
 * settings, and pushes the title bar settings to the host activity's bar on the UI thread, but
 * only while the fragment is resumed. OnSaveInstanceState writes every flag to the Bundle, and
 * OnCreate reads them back. The two per-fragment data managers never go into the Bundle: they are
 * parked in a static store shared by all instances, and only their integer ids are saved, with
 * OnDestroy releasing them. OnResume subscribes to title bar events and OnPause unsubscribes them.
 * Permission requests run through a dialog fragment result and an activity result launcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Core.App;
using AndroidX.Lifecycle;
using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Common.Controls.Toasts;
using VELSANIA.UI.Permissions;
using VELSANIA.UI.Permissions.Util;

namespace VELSANIA.UI.Main
{
    /// <summary>
    /// Subclasses get every lifecycle step below, so an override must call base to keep state
    /// saving, title bar wiring and permission registration working.
    /// </summary>
    public abstract class BaseFragment : AndroidX.Fragment.App.Fragment,IActivityResultCallback,ISlidingFragment,IUIWizard,PermissionDialogFragment.IPermissionDialogListener,AndroidX.Fragment.App.IFragmentResultListener
    {   
        /// <summary>
        /// Holds the same text as the literal key that OnSaveInstanceState and OnCreate use for
        /// IsContentFragment.
        /// </summary>
        public static readonly string BUNDLE_IS_CONTENT_FRAGMENT = "IsContentFragment";

        private Thread mUiThread;
        /// <summary>
        /// Holds the orientation captured by the latest SetOrientation call, and RestoreOrientation
        /// puts it back. A second SetOrientation before a restore captures the already forced
        /// orientation.
        /// </summary>
        private ScreenOrientation mDefaultScreenOrientation;

        /// <summary>
        /// Both navigation flags start true and index 0. The setters raise change events only when
        /// a value actually differs.
        /// </summary>
        private bool mCanPrevious = true;
        private bool mCanNext = true;
        private int mCurrentWizardIndex = 0;

        /// <summary>
        /// Static, so it outlives any single fragment instance. It holds each fragment's managers
        /// under integer ids, and only those ids travel in the Bundle across recreation.
        /// </summary>
        private static FragmentsManagedDataManager sFragmentsManagedDataManager = new FragmentsManagedDataManager("SFMD");

        // UI binding data
        private string mTitleBarTitle = string.Empty;
        /// <summary>
        /// A value of -1 means no resource id, and UpdateUiTitle then shows TitleBarTitle text
        /// instead.
        /// </summary>
        private int mTitleBarTitleResId = -1;
        private Color mTitleBarTitleColor = Color.White;
        private int mTitleBarIcon = Resource.Mipmap.ic_launcher;
        private AppTitleBar.TitleBarMode mTitleBarMode;
        private InputTypes mTitleBarSearchInputTypeFlag;
        private string mTitlebarEditText = string.Empty;
        /// <summary>
        /// Created lazily by the ViewWrapper getter when nothing has been assigned.
        /// </summary>
        private IFragmentViewWrapper mViewWrapper;
        /// <summary>
        /// Per-instance managers, created lazily and named from the Java class simple name. They
        /// are stored in the static manager under the saved ids below.
        /// </summary>
        FragmentsManagedDataManager mFragmentsManagedDataManager;
        FragmentsManagedDataManager mChildFragmentsManagedDataManager;

        /// <summary>
        /// Registered in OnCreate, early enough in the lifecycle for AndroidX to accept the
        /// registration. Launching it later delivers results to OnActivityResult.
        /// </summary>
        private ActivityResultLauncher mActivityResultLauncher;
        /// <summary>
        /// Pending callbacks kept between a permission request and its result. Both are cleared
        /// after a result or after a negative dialog click, so each runs at most once per request.
        /// </summary>
        private Action mPermissionGrantedAction;
        private Action mPermissionFailAction;

        /// <summary>
        /// The virtual menu and title setters run here before any derived constructor body.
        /// CanPrevious and CanNext are already true, so their setters see no change and raise no
        /// events.
        /// </summary>
        public BaseFragment()
        {
            // MUST DO RESET to TRUE
            HasLeftMenu = true;
            HasRightMenu = false;
            HasTitle = false;

            // MUST DO RESET to TRUE
            CanPrevious = true;
            CanNext = true;

            FragmentManagerTag = string.Empty;
            IsContentFragment = false;
        }

        public event EventHandler<System.EventArgs> Closed;
        public event Action CanNextChanged;
        public event Action CanPreviousChanged;

        #region IUIWizard Implements
        /// <summary>
        /// The setter raises CanPreviousChanged only on an actual change, so writing the same value
        /// twice notifies once.
        /// </summary>
        public bool CanPrevious
        {
            get
            {
                return mCanPrevious;
            }

            set
            {
                if (mCanPrevious != value)
                {
                    mCanPrevious = value;
                    OnCanPreviousChanged();
                }
            }
        }

        /// <summary>
        /// Same change-only rule as CanPrevious, raising CanNextChanged.
        /// </summary>
        public bool CanNext
        {
            get
            {
                return mCanNext;
            }

            set
            {
                if (mCanNext != value)
                {
                    mCanNext = value;
                    OnCanNextChanged();
                }
            }
        }

        /// <summary>
        /// Moving to index 1 forces CanPrevious false. Moving away from 1 does not restore it, so 0
        /// to 1 to 2 leaves CanPrevious false until something sets it again.
        /// </summary>
        public int CurrentWizardIndex
        {
            get
            {
                return mCurrentWizardIndex;
            }

            set
            {
                if (mCurrentWizardIndex != value)
                {
                    mCurrentWizardIndex = value;

                    if(mCurrentWizardIndex == 1)
                    {
                        CanPrevious = false;
                    }
                }
            }
        }

        /// <summary>
        /// OnResume registers this fragment as the host's current wizard. PreviousClicked,
        /// NextClicked and the wizard_progress text read it directly, so it must be set before they
        /// run.
        /// </summary>
        public UIWizardHost WizardHost
        {
            get;
            set;
        }
        #endregion

        #region ISlidingFragment Implements
        /// <summary>
        /// When true, OnResume makes this the activity's content, shows or hides the toolbar, sets
        /// up the sliding drawer and prunes the static store.
        /// </summary>
        public bool IsContentFragment
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses between toggling the left menu and popping the back stack for both the home
        /// button and the back key.
        /// </summary>
        public virtual bool HasLeftMenu
        {
            get;
            set;
        }

        public virtual bool HasRightMenu
        {
            get;
            set;
        }

        /// <summary>
        /// Makes the right indicator visible. When HasRightMenu is false, a right-button click goes
        /// to ShowOverflowMenu.
        /// </summary>
        public virtual bool HasOverflowMenu
        {
            get;
            set;
        }

        public string FragmentManagerTag
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Gates all title bar work: without it OnResume neither subscribes to bar events nor
        /// pushes any title settings.
        /// </summary>
        public virtual bool HasTitle
        {
            get;
            set;
        }

        /// <summary>
        /// On change, the new text is queued to the bar. The push is skipped unless the fragment is
        /// resumed or has no title, and OnResume pushes the current value again.
        /// </summary>
        public string TitleBarTitle
        {
            get
            {
                return mTitleBarTitle;
            }

            set 
            {
                if (mTitleBarTitle != value)
                {
                    mTitleBarTitle = value;

                    UpdateUiTitleText();
                }
            }
        }

        /// <summary>
        /// On change, the id is pushed the same way as the text. UpdateUiTitle prefers it over the
        /// text whenever it is not -1.
        /// </summary>
        public int TitleBarTitleResId
        {
            get
            {
                return mTitleBarTitleResId;
            }

            set 
            {
                if (mTitleBarTitleResId != value)
                {
                    mTitleBarTitleResId = value;

                    UpdateUiTitleResId();
                }
            }
        }

        /// <summary>
        /// Unlike the other title setters, this pushes the colour even when it is unchanged, so
        /// assigning the same colour re-applies it to the bar.
        /// </summary>
        public Android.Graphics.Color TitleBarTitleColor
        {
            get { return mTitleBarTitleColor; }
            set
            {
                if (mTitleBarTitleColor != value)
                {
                    mTitleBarTitleColor = value;
                }

                UpdateUiTitleColor(value);
            }
        }

        public int TitleBarIcon
        {
            get { return mTitleBarIcon; }
            set
            {
                if (mTitleBarIcon != value)
                {
                    mTitleBarIcon = value;
                    UpdateUiTitleBarIcon();
                }
            }
        }

        /// <summary>
        /// Writing Normal here is how the back and home handlers leave search mode: the setter
        /// pushes the mode to the bar.
        /// </summary>
        public AppTitleBar.TitleBarMode TitleBarMode
        {
            get
            {
                return mTitleBarMode;
            }
            set
            {
                if (mTitleBarMode != value)
                {
                    mTitleBarMode = value;

                    UpdateUiTitleBarMode();
                }
            }
        }

        public InputTypes TitleBarSearchInputTypeFlag
        {
            get
            {
                return mTitleBarSearchInputTypeFlag;
            }

            set
            {
                if (mTitleBarSearchInputTypeFlag != value)
                {
                    mTitleBarSearchInputTypeFlag = value;

                    UpdateUiTitleBarSearchInputTypeFlag();
                }
            }
        }

        /// <summary>
        /// Typing in the bar updates the backing field directly, so this setter runs only for
        /// programmatic changes, which also move the cursor to the end.
        /// </summary>
        public string TitlebarEditText
        {
            get
            {
                return mTitlebarEditText;
            }

            set
            {
                if (mTitlebarEditText != value)
                {
                    mTitlebarEditText = value;

                    UpdateUiTitlebarEditText();
                }
            }
        }

        /// <summary>
        /// The getter falls back to a DefaultFragmentViewWrapper bound to this fragment. CreateView
        /// delegates layout inflation to whichever wrapper is current.
        /// </summary>
        public IFragmentViewWrapper ViewWrapper
        {
            get 
            {
                if (mViewWrapper == null)
                {
                    mViewWrapper = new DefaultFragmentViewWrapper(this);
                }

                return mViewWrapper;
            }
            set
            {
                if (mViewWrapper != value)
                {
                    mViewWrapper = value;
                }
            }
        }

        /// <summary>
        /// Read from the CoreManager singleton on every access. The default left menu is built from
        /// it.
        /// </summary>
        public PluginsHost PluginsHost
        {
            get { return CoreManager.Instance.PluginHost; }
        }

        /// <summary>
        /// Resolved through ParentActivity on each access, so it follows the activity hosting this
        /// fragment or its parent fragment.
        /// </summary>
        public AppTitleBar TitleBarView
        {
            get { return this.ParentActivity.TitleAppBar; }
        }

        /// <summary>
        /// OnCreate may assign null here when nothing was restored. The next get then creates a
        /// fresh manager, so readers of this property still receive an instance.
        /// </summary>
        public FragmentsManagedDataManager FragmentsManagedDataManager
        {
            get 
            {
                if (mFragmentsManagedDataManager == null)
                {
                    mFragmentsManagedDataManager = new FragmentsManagedDataManager(Class.SimpleName);
                }

                return mFragmentsManagedDataManager; 
            }
            set 
            {
                if (mFragmentsManagedDataManager != value)
                {
                    mFragmentsManagedDataManager = value;
                }
            }
        }
        /// <summary>
        /// Same lazy pattern as the main manager, with a ".Child" suffix on the name. Save paths
        /// check the backing field so that saving never creates an empty child manager.
        /// </summary>
        public FragmentsManagedDataManager ChildFragmentsManagedDataManager
        {
            get
            {
                if (mChildFragmentsManagedDataManager == null)
                {
                    mChildFragmentsManagedDataManager = new FragmentsManagedDataManager(Class.SimpleName+".Child");
                }

                return mChildFragmentsManagedDataManager;
            }
            set
            {
                if (mChildFragmentsManagedDataManager != value)
                {
                    mChildFragmentsManagedDataManager = value;
                }
            }
        }

        /// <summary>
        /// A value of zero or less means no entry exists in the static store, and a positive value
        /// is the entry's id. It is read back from the Bundle in OnCreate.
        /// </summary>
        private int FragmentsManagedDataManagerSavedId
        {
            get;
            set;
        }
        private int ChildFragmentsManagedDataManagerSavedId
        {
            get;
            set;
        }

        /// <summary>
        /// Key into FragmentsEventManager for the fragment to notify in OnClosed. It is saved in
        /// the Bundle so that the link survives recreation.
        /// </summary>
        public int CloseEventListenerId
        {
            get;
            set;
        }

        #region Activity LifeCycle
        public override void OnAttach(Context context)
        {
            D.LogD("*************** OnAttach : {0}",Class.Name);
            base.OnAttach(context);
        }

        public override void OnDetach()
        {
            D.LogD("*************** OnDetach : {0}",Class.Name);
            base.OnDetach();
        }

        /// <summary>
        /// Every key written here must match the one OnCreate reads. The managers go into the
        /// static store and only their ids are written, so their contents are never serialized into
        /// the Bundle.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            D.LogD("*************** OnSaveInstanceState : {0}", Class.Name);

            base.OnSaveInstanceState(outState);

            // Save ISlidingFragment Data
            outState.PutBoolean("CanPrevious", CanPrevious);
            outState.PutBoolean("CanNext", CanNext);
            outState.PutInt("CurrentWizardIndex", CurrentWizardIndex);

            // Save Fragment Data
            outState.PutBoolean("IsContentFragment", IsContentFragment);
            outState.PutBoolean("HasLeftMenu", HasLeftMenu);
            outState.PutBoolean("HasRightMenu", HasRightMenu);
            outState.PutBoolean("HasOverflowMenu", HasOverflowMenu);
            outState.PutString("FragmentManagerTag", FragmentManagerTag);

            // Save Fragment UI Data
            outState.PutBoolean("HasTitle", HasTitle);
            outState.PutString("TitleBarTitle", TitleBarTitle);
            outState.PutInt("TitleBarTitleResId", TitleBarTitleResId);
            outState.PutInt("TitleBarIcon", TitleBarIcon);
            outState.PutInt("TitleBarMode", (int)TitleBarMode);
            outState.PutInt("TitleBarSearchInputTypeFlag", (int)TitleBarSearchInputTypeFlag);
            outState.PutString("TitlebarEditText", TitlebarEditText);

            // Save Fragments
            outState.PutInt("CloseEventListenerId", CloseEventListenerId);

            // Checking the backing field skips the child manager when it was never created, so no
            // empty entry is registered for it.
            if(mChildFragmentsManagedDataManager != null)
            {
                ChildFragmentsManagedDataManagerSavedId = SaveManagedObject(sFragmentsManagedDataManager, ChildFragmentsManagedDataManager, ChildFragmentsManagedDataManagerSavedId);
                outState.PutInt("ChildFragmentsManagedDataManagerSavedId", ChildFragmentsManagedDataManagerSavedId);
            }

            // The property getter creates the main manager if needed, so it is stored on every
            // save. The first save registers it and later saves update the same id.
            FragmentsManagedDataManagerSavedId = SaveManagedObject(sFragmentsManagedDataManager, this.FragmentsManagedDataManager, FragmentsManagedDataManagerSavedId);
            outState.PutInt("FragmentsManagedDataManagerSavedId", FragmentsManagedDataManagerSavedId);
        }

        /// <summary>
        /// Managers are restored before the flags. The title setters fire their UI pushes here, but
        /// those do nothing because the fragment is not yet resumed, and OnResume applies them.
        /// Bundle getters return 0 or false for absent keys, so a missing child id yields no
        /// restored child manager.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            D.LogD("*************** OnCreate : {0} - {1}", Class.Name, Context);

            base.OnCreate(savedInstanceState);

            this.mUiThread = Thread.CurrentThread;

            // Applies the app's selected locale only on API level 10 or lower.
            if ((int)Build.VERSION.SdkInt <= 10)
            {
                UpdateLocale(CoreManager.Instance.AppSettings.SelectedLocale);
            }

            if (savedInstanceState != null)
            {
                FragmentsManagedDataManagerSavedId = savedInstanceState.GetInt("FragmentsManagedDataManagerSavedId");
                // RestoreManagedData adds a usage for this id, which keeps the entry alive until
                // OnDestroy releases it.
                this.FragmentsManagedDataManager = (FragmentsManagedDataManager)RestoreManagedData(sFragmentsManagedDataManager, savedInstanceState, FragmentsManagedDataManagerSavedId);

                ChildFragmentsManagedDataManagerSavedId = savedInstanceState.GetInt("ChildFragmentsManagedDataManagerSavedId");
                ChildFragmentsManagedDataManager = (FragmentsManagedDataManager)RestoreManagedData(sFragmentsManagedDataManager, savedInstanceState, ChildFragmentsManagedDataManagerSavedId);

                // CanPrevious is restored before CurrentWizardIndex, so a saved index of 1
                // re-applies its rule last and leaves CanPrevious false.
                CanPrevious = savedInstanceState.GetBoolean("CanPrevious");
                CanNext = savedInstanceState.GetBoolean("CanNext");
                CurrentWizardIndex = savedInstanceState.GetInt("CurrentWizardIndex");

                IsContentFragment = savedInstanceState.GetBoolean("IsContentFragment");
                HasLeftMenu = savedInstanceState.GetBoolean("HasLeftMenu");
                HasRightMenu = savedInstanceState.GetBoolean("HasRightMenu");
                HasOverflowMenu = savedInstanceState.GetBoolean("HasOverflowMenu");
                FragmentManagerTag = savedInstanceState.GetString("FragmentManagerTag");

                HasTitle = savedInstanceState.GetBoolean("HasTitle");
                TitleBarTitle = savedInstanceState.GetString("TitleBarTitle");
                TitleBarTitleResId = savedInstanceState.GetInt("TitleBarTitleResId");
                TitleBarIcon = savedInstanceState.GetInt("TitleBarIcon");
                TitleBarMode = (AppTitleBar.TitleBarMode)savedInstanceState.GetInt("TitleBarMode");
                TitleBarSearchInputTypeFlag = (InputTypes)savedInstanceState.GetInt("TitleBarSearchInputTypeFlag");
                TitlebarEditText = savedInstanceState.GetString("TitlebarEditText");

                CloseEventListenerId = savedInstanceState.GetInt("CloseEventListenerId");
            }

            // Results of the multiple-permission request come back to OnActivityResult on this
            // object.
            mActivityResultLauncher = RegisterForActivityResult(new ActivityResultContracts.RequestMultiplePermissions(), this);
        }

        /// <summary>
        /// Releases this instance's usage of both stored managers. Pruning of the static store
        /// itself happens when a content fragment resumes.
        /// </summary>
        public override void OnDestroy()
        {
            D.LogD("*************** OnDestroy : {0}", Class.Name);

            base.OnDestroy();

            sFragmentsManagedDataManager.UnregisterUsage(ChildFragmentsManagedDataManagerSavedId);
            sFragmentsManagedDataManager.UnregisterUsage(FragmentsManagedDataManagerSavedId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            D.LogD("*************** OnCreateView : {0}", Class.Name);

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnDestroyView()
        {
            D.LogD("*************** OnDestroyView : {0}", Class.Name);
            base.OnDestroyView();
        }

        /// <summary>
        /// Order matters: the activity learns its content and the host learns its current wizard
        /// before the bar is configured. Title settings skipped while paused are then pushed all at
        /// once.
        /// </summary>
        public override void OnResume()
        {
            D.LogD("*************** OnResume : {0}",Class.Name);
            base.OnResume();

            if (IsContentFragment)
            {
                ParentActivity.Content = this;
            }

            if (WizardHost != null)
            {
                WizardHost.CurrentWizard = this;
            }

            if (IsContentFragment)
            {
                // refresh view logic
                ParentActivity.ShowToolbar(HasTitle);
                ParentActivity.InitSlidingDrawer(this, HasOverflowMenu);

                // releasing
                sFragmentsManagedDataManager.RemoveUnusedReferences();
            }

            // Indicator cases: a left menu shows the left indicator. Otherwise the back arrow
            // shows when CanPrevious is true. When CanPrevious is false the back arrow is
            // Invisible rather than Gone, so the layout keeps its space.
            if (HasTitle)
            {
                if (HasLeftMenu)
                {
                    TitleBarView.SetLeftIndicatorState(ViewStates.Visible);
                    TitleBarView.SetBackIndicatorState(ViewStates.Gone);
                }
                else
                {
                    if (CanPrevious)
                    {
                        TitleBarView.SetLeftIndicatorState(ViewStates.Gone);
                        TitleBarView.SetBackIndicatorState(ViewStates.Visible);
                    }
                    else
                    {
                        TitleBarView.SetLeftIndicatorState(ViewStates.Gone);
                        TitleBarView.SetBackIndicatorState(ViewStates.Invisible);
                    }
                }

                // Each subscription here is paired with a removal in OnPause, so repeated resume
                // and pause cycles never stack duplicate handlers.
                TitleBarView.OnHomeButtonClicked += HandleHomeButtonClicked;

                if (HasRightMenu || HasOverflowMenu)
                {
                    TitleBarView.SetRightIndicatorState(ViewStates.Visible);
                    // Subscribed only when the right indicator is visible. OnPause removes it
                    // regardless, and removing a handler that was never added is a no-op for C#
                    // events.
                    TitleBarView.OnRightButtonClicked += HandleRightButtonClicked;
                }
                else
                {
                    TitleBarView.SetRightIndicatorState(ViewStates.Gone);
                }

                TitleBarView.EditTextCancelClick += HandleActionbarEditTextCancelClick;
                TitleBarView.EditTextChanged += HandleActionbarEditTextChanged;
                TitleBarView.TitlebarModechanged += HandleTitlebarModechanged;
                TitleBarView.EditTextKeyPreIme += HandleActionbarEditTextKeyPreIme;

                // These repeat the pushes that the property setters skipped while the fragment was
                // not resumed.
                UpdateUiTitle();
                UpdateUiTitleColor(TitleBarTitleColor);
                UpdateUiTitleBarIcon();
                UpdateUiTitleBarMode();
                UpdateUiTitleBarSearchInputTypeFlag();
                UpdateUiTitlebarEditText();
            }

            // Looks first in the whole activity. When a progress view exists, WizardHost must be
            // set, because TotalWizardCount is read from it.
            TextView txtProgress = (TextView)FindViewById(Resource.Id.wizard_progress);
            if (txtProgress != null)
            {
                string progressFormat = Core.Resources.Strings.Strings.Wizard_Progress;
                // The format receives CurrentWizardIndex as argument 0 and the host's
                // TotalWizardCount as argument 1.
                txtProgress.Text = string.Format(progressFormat, CurrentWizardIndex, WizardHost.TotalWizardCount);
            }
        }

        /// <summary>
        /// Undoes every title bar subscription made in OnResume. The child manager is re-stored at
        /// each pause, so the store holds its latest data even when no state save follows.
        /// </summary>
        public override void OnPause()
        {
            D.LogD("*************** OnPause : {0}",Class.Name);

            base.OnPause();

            if (HasTitle)
            {
                TitleBarView.OnHomeButtonClicked -= HandleHomeButtonClicked;
                TitleBarView.OnRightButtonClicked -= HandleRightButtonClicked;
                TitleBarView.EditTextCancelClick -= HandleActionbarEditTextCancelClick;
                TitleBarView.EditTextChanged -= HandleActionbarEditTextChanged;
                TitleBarView.EditTextKeyPreIme -= HandleActionbarEditTextKeyPreIme;
                TitleBarView.TitlebarModechanged -= HandleTitlebarModechanged;
            }

            if (mChildFragmentsManagedDataManager != null)
            {
                ChildFragmentsManagedDataManagerSavedId = SaveManagedObject(sFragmentsManagedDataManager, ChildFragmentsManagedDataManager, ChildFragmentsManagedDataManagerSavedId);
            }
        }

        public override void OnStart()
        {
            D.LogD("*************** OnStart : {0}",Class.Name);
            base.OnStart();
        }

        public override void OnStop()
        {
            D.LogD("*************** OnStop : {0}",Class.Name);
            base.OnStop();
        }

        #endregion

        #region Framents Functions

        /// <summary>
        /// Calls the activity before delegating to the wrapper, so the title bar is configured
        /// before the fragment layout given by resId is inflated.
        /// </summary>
        public virtual View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
        {
            // Attach TitleBar with Fragment
            //
            // (+). Usually..., BaseFragment is Base class of fragment in VELSANIA
            // (+). When CreateView was created, BaseFragment will finishes CreateView and send generated view to caller.
            // (+). In this case, caller will attach Fragment's view as FragmentContainer
            // (+). Activity creates and show title.
            // (+). After fragment was attatced on Activity's RootView, fragment needs to user Activity's title, 
            // (+). If Activity and Fragment both have title, it will be duplicated in View
            //
            // <Conclusion>
            // (+). To prevent title duplicate, In CreateView, call CreateTitleBarView to Hide Activity's Title.

            ParentActivity.CreateTitleBarView(HasTitle);

            return ViewWrapper.CreateView(inflater, viewGroup, bundle, resId);
        }
        #endregion

        #region Utility

        /// <summary>
        /// Returns the first visible adapter position and the top pixel offset of the first child.
        /// For example, when item 12 is first and its top sits 30px above the list, it returns 12
        /// with topOffset -30. A null list gives -1 and -1, and a list with no children gives
        /// offset 0.
        /// </summary>
        protected static int GetListViewScrollPosition(ListView listview, out int topOffset)
        {
            topOffset = -1;
            if (listview == null)
            {
                return -1;
            }

            int index = listview.FirstVisiblePosition;
            var v = listview.GetChildAt(0);
            topOffset = (v == null) ? 0 : v.Top;

            return index;
        }

        /// <summary>
        /// Counterpart of GetListViewScrollPosition: passing its two results restores the same item
        /// and pixel offset. A null list is ignored.
        /// </summary>
        protected static void SetListViewScrollPosition(ListView listview, int index, int topOffset)
        {
            if (listview != null)
            {
                listview.SetSelectionFromTop(index, topOffset);
            }
        }

        /// <summary>
        /// The Bundle argument is not used. Data goes into this fragment's own manager, which
        /// itself survives through the static store.
        /// </summary>
        protected int SaveManagedObject(Bundle outState, object data, int dataSavedId)
        {
            // keep resource
            return SaveManagedObject(this.FragmentsManagedDataManager, data, dataSavedId);
        }

        /// <summary>
        /// Reads from this fragment's own manager. An id of zero or less returns null.
        /// </summary>
        protected object RestoreManagedData(Bundle savedInstanceState, int dataSavedId)
        {
            // restore resource
            return RestoreManagedData(this.FragmentsManagedDataManager, savedInstanceState, dataSavedId);
        }

        /// <summary>
        /// Rules: non-null data with an id of zero or less registers a new entry and returns the
        /// new id. Non-null data with a positive id updates that entry in place. Null data releases
        /// a positive id and returns EMPTY_DATA_ID. Callers must keep the returned id and pass it
        /// back on the next save.
        /// </summary>
        static int SaveManagedObject(FragmentsManagedDataManager dataManager, object data, int dataSavedId)
        {
            if (data != null)
            {
                if (dataSavedId <= 0)
                {
                    dataSavedId = dataManager.RegisterUsage(data);
                }
                else
                {
                    dataManager.UpdateData(dataSavedId, data);
                }
            }
            else
            {
                // No need to save
                if (dataSavedId > 0)
                {
                    dataManager.UnregisterUsage(dataSavedId);
                }

                dataSavedId = FragmentsManagedDataManager.EMPTY_DATA_ID;
            }

            return dataSavedId;
        }

        /// <summary>
        /// Each successful restore registers one more usage before returning the data, so every
        /// restore needs a matching UnregisterUsage to release it.
        /// </summary>
        static object RestoreManagedData(FragmentsManagedDataManager dataManager, Bundle savedInstanceState, int dataSavedId)
        {
            if (dataSavedId > 0)
            {
                dataManager.RegisterUsage(dataSavedId);
                return dataManager.GetData(dataSavedId);
            }

            return null;
        }

        #endregion

        #region Bundle Utility
        /// <summary>
        /// Writes two longs: the local ticks under name, and the offset ticks under name plus
        /// ".Offset". For name "Start" the keys are "Start" and "Start.Offset".
        /// </summary>
        protected static void SaveDateTimeOffset(Bundle outState, string name, DateTimeOffset datetimeOffset)
        {
            outState.PutLong(name, datetimeOffset.Ticks);
            outState.PutLong(name + ".Offset", datetimeOffset.Offset.Ticks);
        }

        /// <summary>
        /// Reads back both keys written by SaveDateTimeOffset. Absent keys read as 0, giving ticks
        /// 0 with a zero offset.
        /// </summary>
        protected static DateTimeOffset RestoreDateTimeOffset(Bundle savedInstanceState, string name)
        {
            long datetimeTicks = savedInstanceState.GetLong(name);
            long offsetTicks = savedInstanceState.GetLong(name+".Offset");
            
            return new DateTimeOffset(datetimeTicks, new TimeSpan(offsetTicks));
        }
        #endregion

        /// <summary>
        /// Updates the locale on the Application object, not only on this fragment's context.
        /// </summary>
        protected void UpdateLocale(string localeString)
        {
            ResourceHelper.UpdateLocale(AppState.Instance.Application, localeString);
        }

        /// <summary>
        /// The default left menu is built on PluginsHost, and subclasses override this to supply
        /// another menu.
        /// </summary>
        public virtual AndroidX.Fragment.App.Fragment GetLeftMenuFragment()
        {
            return new LeftMenu.LeftMenuFragment(PluginsHost);
        }

        public virtual  AndroidX.Fragment.App.Fragment GetRightMenuFragment()
        {
            return null;
        }

        /// <summary>
        /// Returns true when the key was consumed. A normal-mode bar toggles the left menu or pops
        /// a non-empty back stack, and search mode returns to normal. Other cases fall through to
        /// NotifyClosed and return false, for example no left menu with an empty back stack.
        /// </summary>
        public virtual bool OnBackPressed()
        {
            // <conclusion>
            // TitleBarView can be null, if content fragment is not showing
            // And TitleBarView can be EditText Mode, if title bar is in edit mode.
            if ((TitleBarView == null) || (TitleBarView.Mode == AppTitleBar.TitleBarMode.Normal))
            {
                if (HasLeftMenu)
                {
                    // <Conclusion>
                    // ParentActivity is null when ParentFraggment is null and App is en EditText Mode.
                    if (ParentActivity != null)
                    {
                        ParentActivity.ToggleLeftMenu();
                        return true;
                    }
                }
                else
                {
                    // Requires the context to be a FragmentActivity. Only the count is checked
                    // here, while the pop itself goes through AppState's current activity.
                    var activity = (AndroidX.Fragment.App.FragmentActivity)this.Context;
                    if (activity.SupportFragmentManager != null)
                    {
                        if (activity.SupportFragmentManager.BackStackEntryCount > 0)
                        {
                            PopBackStack();
                            return true;
                        }
                    }
                }
            }
            else if (TitleBarView.Mode == AppTitleBar.TitleBarMode.Search)
            {
                TitleBarMode = AppTitleBar.TitleBarMode.Normal;
                return true;
            }

            NotifyClosed();

            return false;
        }

        /// <summary>
        /// Public entry point for closing. It runs the same notification that OnBackPressed
        /// triggers when it does not consume the key.
        /// </summary>
        public void NotifyClosed()
        {
            OnClosed(System.EventArgs.Empty);
        }

        /// <summary>
        /// The registered listener fragment is notified first, then Closed subscribers. An id with
        /// no listener, or one that does not implement IBaseFragmentListener, is skipped.
        /// </summary>
        protected virtual void OnClosed(System.EventArgs e)
        {
            var fragment = FragmentsEventManager.Instance.GetListenerFragment(CloseEventListenerId) as IBaseFragmentListener;
            if (fragment != null)
            {
                fragment.OnClosed(this, e);
            }

            if (Closed != null)
            {
                Closed(this, e);
            }
        }

        /// <summary>
        /// HandleRightButtonClicked calls this when HasOverflowMenu is set without HasRightMenu, so
        /// such subclasses must override it.
        /// </summary>
        public virtual void ShowOverflowMenu()
        {
            throw new System.NotImplementedException("The fragment did not override the ShowOverflowMenu method");
        }

        /// <summary>
        /// Starts with Handled false, so the default home logic runs. An override of
        /// OnHomeButtonClicked can set Handled before calling base to suppress it.
        /// </summary>
        public void HandleHomeButtonClicked(object sender, EventArgs e)
        {
            HandledEventArgs handledEvent = new HandledEventArgs(false);
            OnHomeButtonClicked(sender, handledEvent);
        }

        /// <summary>
        /// The right menu takes priority: when both flags are set, the overflow menu is never
        /// shown.
        /// </summary>
        public void HandleRightButtonClicked(object sender, EventArgs e)
        {
            if (HasRightMenu)
            {
                ParentActivity.ToggleRightMenu();
            }
            else if (HasOverflowMenu)
            {
                ShowOverflowMenu();
            }
        }
        #region HandleEvent
        protected virtual void OnKeyPress(object sender, View.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Mirrors the back-key logic, except that it pops unconditionally when there is no left
        /// menu and never raises the close notification.
        /// </summary>
        protected virtual void OnHomeButtonClicked(object sender, HandledEventArgs e)
        {
            if (e.Handled == false)
            {
                if (TitleBarView.Mode == AppTitleBar.TitleBarMode.Normal)
                {
                    if (HasLeftMenu)
                    {
                        ParentActivity.ToggleLeftMenu();
                    }
                    else
                    {
                        PopBackStack();
                    }
                }
                else if (TitleBarView.Mode == AppTitleBar.TitleBarMode.Search)
                {
                    TitleBarMode = AppTitleBar.TitleBarMode.Normal;
                }
            }
        }

        protected virtual void OnLeftMenuShowing(AndroidX.Fragment.App.Fragment leftMenuFragment)
        {
        }

        protected virtual void OnRightMenuShowing(AndroidX.Fragment.App.Fragment rightMenuFragment)
        {
        }

        protected virtual void HandleActionbarEditTextCancelClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes the backing field rather than the property, so typed text is stored without being
        /// pushed back into the box being edited.
        /// </summary>
        protected virtual void HandleActionbarEditTextChanged(object sender, AppBarTextChangedEventArgs e)
        {
            mTitlebarEditText = e.Text;
        }

        /// <summary>
        /// Copies the bar's mode into this fragment. The setter pushes it back only if it differed
        /// from the stored mode, and then it is already equal.
        /// </summary>
        void HandleTitlebarModechanged(object sender, EventArgs e)
        {
            TitleBarMode = TitleBarView.Mode;
        }

        protected virtual void HandleActionbarEditTextKeyPreIme(object sender, string e)
        {
           
        }
        #endregion


        /// <summary>
        /// Updates one fixed TextView in the activity layout, and does nothing when it is detached
        /// or the view is absent.
        /// </summary>
        public void SetSubTitle(string subTitle)
        {
            if (Activity != null)
            {
                TextView tvSubTitle = Activity.FindViewById<TextView>(Resource.Id.Txt_FarmName);
                if (tvSubTitle != null)
                {
                    tvSubTitle.Text = subTitle;
                }
            }
        }

        /// <summary>
        /// The name argument is ignored. When the fragment is detached the action is dropped, and
        /// Activity.RunOnUiThread runs it at once if already on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action, string name = "")
        {
            Activity?.RunOnUiThread(action);
        }

       /// <summary>
       /// Searches the whole activity first, and the fragment's own view only when there is no
       /// activity.
       /// </summary>
       public Android.Views.View FindViewById(int id)
        {
            if (Activity != null)
            {
                return Activity.FindViewById(id);

            }
            else if (View != null)
            {
                return View.FindViewById(id);
            }

            return null;
        }

        /// <summary>
        /// Same guard as every UI push: it runs on the UI thread and only while resumed, titled and
        /// with a bar present.
        /// </summary>
        public void SetUiTitleCenterPosition()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SetTitleCenter();
                    }
                }
            });
        }

        public void SetUiTitleBarIconVisible(bool visible)
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SetTitleIconVisible(visible);
                    }
                }
            });
        }

        /// <summary>
        /// A child fragment uses its parent's activity. The cast requires the host to be a
        /// BaseActivity, and it yields null when nothing is attached.
        /// </summary>
        public BaseActivity ParentActivity
        {
            get 
            {
                if (ParentFragment != null)
                {
                    return (BaseActivity)ParentFragment.Activity;
                }
                else
                {
                    return (BaseActivity)this.Activity;
                }
            }
        }

        /// <summary>
        /// Call this before RestoreOrientation, which otherwise applies the field's default value.
        /// </summary>
        protected void SetOrientation(ScreenOrientation orientation)
        {
            if (Activity != null)
            {
                mDefaultScreenOrientation = Activity.RequestedOrientation;
                Activity.RequestedOrientation = orientation;
            }
        }

        protected void RestoreOrientation()
        {
            if (Activity != null)
            {
                Activity.RequestedOrientation = mDefaultScreenOrientation;
            }
        }

        /// <summary>
        /// Hiding the hardware keyboard drops focus from the title bar's edit field.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (newConfig.HardKeyboardHidden == HardKeyboardHidden.Yes)
            {
                if (TitleBarView != null)
                {
                    TitleBarView.ClearFocus();
                }
            }

        }

        #region UI Related
        /// <summary>
        /// The resource id wins whenever it is set. For example, ResId 42 shows resource 42 even if
        /// TitleBarTitle also holds text, and -1 shows the text.
        /// </summary>
        protected virtual void UpdateUiTitle()
        {
            if (TitleBarTitleResId == -1)
            {
                UpdateUiTitleText();
            }
            else
            {
                UpdateUiTitleResId();
            }
        }

        /// <summary>
        /// Each UpdateUi method defers to the UI thread and re-checks IsResumed and HasTitle there,
        /// because the fragment may pause between queueing and running.
        /// </summary>
        private void UpdateUiTitleText()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SetTitle(this.TitleBarTitle);
                    }
                }
            });
        }

        private void UpdateUiTitleResId()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SetTitle(this.TitleBarTitleResId);
                    }
                }
            });
        }

        /// <summary>
        /// Takes the colour as an argument and captures it in the closure, so the queued push
        /// applies the value given at call time.
        /// </summary>
        private void UpdateUiTitleColor(Color titleColor)
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SetTitleColor(titleColor);
                    }
                }
            });
        }

        protected virtual void UpdateUiTitleBarIcon()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SetIcon(this.TitleBarIcon);
                    }
                }
            });
        }

        protected virtual void UpdateUiTitleBarMode()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.Mode = this.TitleBarMode;
                    }
                }
            }, "");
        }

        protected virtual void UpdateUiTitleBarSearchInputTypeFlag()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        // Changes the input type of the bar's search field directly.
                        TitleBarView.EditTxt.InputType = TitleBarSearchInputTypeFlag;
                    }
                }
            }, "");
        }

        /// <summary>
        /// After setting the text, the cursor moves to its end. For example, "abc" puts the cursor
        /// at 3, and empty text skips the selection call.
        /// </summary>
        protected virtual void UpdateUiTitlebarEditText()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (HasTitle && TitleBarView != null)
                    {
                        TitleBarView.SearchText = TitlebarEditText;
                        if (string.IsNullOrEmpty(TitlebarEditText) == false)
                        {
                            TitleBarView.EditTxt.SetSelection(TitleBarView.EditTxt.Text.Length);
                        }
                    }
                }
            }, "");
        }


        /// <summary>
        /// Called only from the CanPrevious setter, after the field has changed.
        /// </summary>
        protected void OnCanPreviousChanged()
        {
            if (CanPreviousChanged != null)
            {
                CanPreviousChanged();
            }
        }

        /// <summary>
        /// Called only from the CanNext setter, after the field has changed.
        /// </summary>
        protected void OnCanNextChanged()
        {
            if (CanNextChanged != null)
            {
                CanNextChanged();
            }
        }

        #endregion

        #region Navigations
        /// <summary>
        /// Pops through AppState's current activity, which may not be ParentActivity, and does
        /// nothing when none is set.
        /// </summary>
        protected void PopBackStack()
        {
            if (AppState.Instance.CurrentActivity != null)
            {
                AppState.Instance.CurrentActivity.PopBackStack();
            }
        }
        #endregion

        #region IUIWizard Handler
        /// <summary>
        /// Wizard navigation is delegated entirely to WizardHost, which must be set.
        /// </summary>
        public void PreviousClicked()
        {
            WizardHost.ShowPreviousWizard();
        }

        public void NextClicked()
        {
            WizardHost.ShowNextWizard();
        }
        #endregion

        #region For Debug
        /// <summary>
        /// Because of the DEBUG condition, calls to this method and their argument evaluation are
        /// removed from builds without that symbol.
        /// </summary>
        [Conditional("DEBUG")]
        protected void Debug(string message, params object[] objects)
        {
            D.LogD(message, objects);
        }
        #endregion

        #region Permission Util
        /// <summary>
        /// If everything is already granted, the granted action runs at once and nothing is stored.
        /// Otherwise both actions are stored for OnActivityResult. If any permission needs a
        /// rationale, a settings dialog is shown whose answer returns through OnFragmentResult. If
        /// none does, the missing permissions are requested directly.
        /// </summary>
        protected void RequestPermissionAndExecute(string[] requiredPermissions, string continueDescription , string settingDescription, Action permissionGrantedAction = null, Action permissionFailedAction = null)
        {
            bool[] isGranted;
            bool allGranted = PermissionUtil.IsAllPermissionGranted(Activity, requiredPermissions,out isGranted);
            if (allGranted)
            {
                // All Permission Granted
                if (permissionGrantedAction != null)
                {
                    permissionGrantedAction();
                }
            }
            else
            {
                mPermissionGrantedAction = permissionGrantedAction;
                mPermissionFailAction = permissionFailedAction;

                var rationaleQuery = GetRequiredUserPermission(requiredPermissions);
                // Materializes the lazy query once, so the rationale check is not repeated for
                // both Any and the array passed to the dialog.
                var rationalePermissions = rationaleQuery as string[] ?? rationaleQuery.ToArray();
                if (rationalePermissions.Any())
                {
                    var dialogFragment =
                        PermissionDialogFragment.NewInstance(PermissionDialogFragment.PermissionDialogType.Setting, rationalePermissions.ToArray(),
                            settingDescription, Core.Resources.Strings.Strings.Permission_Title, Core.Resources.Strings.Strings.Permission_Settings, Core.Resources.Strings.Strings.Permission_NotNow);
                    dialogFragment.Show(((AndroidX.Fragment.App.FragmentActivity)Context).SupportFragmentManager, "Permission");
                    // Subscribes under the "result" key with this fragment's lifecycle, so the
                    // dialog's answer reaches OnFragmentResult.
                    ParentFragmentManager.SetFragmentResultListener("result", this, this);
                }
                else
                {
                    HandlePrePermissionContinueClick(requiredPermissions);
                }
            }
        }

        /// <summary>
        /// Lazily yields each permission for which Android reports that a rationale should be
        /// shown, in input order.
        /// </summary>
        private IEnumerable<string> GetRequiredUserPermission(string[] requiredPermissions)
        {

            foreach (var p in requiredPermissions)
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(Activity, p))
                {
                    yield return p;
                }
            }
        }

        /// <summary>
        /// A Continue dialog requests the permissions. Any other type, including the Setting dialog
        /// shown above, opens the app's settings page.
        /// </summary>
        public void PermissionDialogPositiveClick(int dialogType, string[] permissions)
        {
            PermissionDialogFragment.PermissionDialogType type = (PermissionDialogFragment.PermissionDialogType) dialogType;
            if (type == PermissionDialogFragment.PermissionDialogType.Continue)
            {
                HandlePrePermissionContinueClick(permissions);
            }
            else
            {
                HandlePrePermissionSettingClick();
            }
        }

        /// <summary>
        /// Clears both pending actions, so declining the dialog runs neither callback.
        /// </summary>
        public void PermissionDialogNegativeClick(int dialogType, string[] permissions)
        {
            mPermissionGrantedAction = null;
            mPermissionFailAction = null;
        }

        /// <summary>
        /// Rechecks the grants and requests only those still missing. For example, with [A, B] and
        /// A granted it launches [B]. If all are granted by now, nothing is launched.
        /// </summary>
        private void HandlePrePermissionContinueClick(string[] requiredPermissions)
        {

            bool[] isGranted;
            var allGranted = PermissionUtil.IsAllPermissionGranted(Activity,requiredPermissions,out isGranted);
            if (allGranted == false)
            {
                List<string> requestPermissions = new List<string>();
                for (int i = 0; i < requiredPermissions.Length; i++)
                {
                    if (isGranted[i] == false)
                    {
                        requestPermissions.Add(requiredPermissions[i]);
                    }
                }

                mActivityResultLauncher.Launch(requestPermissions.ToArray());
            }
        }

        /// <summary>
        /// Opens the system details page for this app's package, and no result comes back from it
        /// to this fragment.
        /// </summary>
        private void HandlePrePermissionSettingClick()
        {
            Intent intent = new Intent();
            intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
            var uri = Android.Net.Uri.FromParts("package", Context.PackageName, null);
            intent.SetData(uri);
            StartActivity(intent);
        }

        #endregion

        #region ActivityResultCallback
        /// <summary>
        /// The result maps each requested permission to its grant flag. The flags become Granted or
        /// Denied values for VerifyPermissions. Only one of the two actions runs, then both are
        /// cleared. A result that is not a map is ignored and leaves them pending.
        /// </summary>
        public void OnActivityResult(Java.Lang.Object result)
        {
            var map = result as Android.Runtime.JavaDictionary;
            
            if ( map != null )
            {
                var grantResults = new bool[map.Values.Count];
                
                map.Values.CopyTo(grantResults, 0);
                
                // Converts each flag: true becomes Permission.Granted and false becomes
                // Permission.Denied, keeping map order.
                var androidPermissions = (from o in grantResults.ToList() select ((o)?Permission.Granted:Permission.Denied)).ToArray();
                
                if ( PermissionUtil.VerifyPermissions(androidPermissions) )
                {
                    mPermissionGrantedAction?.Invoke();
                    
                    mPermissionGrantedAction = null;
                    mPermissionFailAction = null;
                }
                else
                {
                    mPermissionFailAction?.Invoke();
                    
                    mPermissionFailAction = null;
                    mPermissionGrantedAction = null;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Passes the icon argument through unchanged, so 0 is not replaced by a default.
        /// </summary>
        protected void ShowMessage(string message, ToastState state = ToastState.Success, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
        {
            FBPToast.MakeText(Activity, message, state, leftIconImage, duration).Show();
        }

        /// <summary>
        /// An icon of 0 selects the success drawable, and any other id is used as given. The Info,
        /// Error and Warning variants follow the same rule with their own drawables.
        /// </summary>
        protected void ShowSuccess(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
        {
            leftIconImage = (leftIconImage == 0) ? Resource.Drawable.ico_toast_success : leftIconImage;
            FBPToast.MakeText(Activity, message, ToastState.Success, leftIconImage, duration).Show();
        }

        protected void ShowInfo(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
        {
            leftIconImage = (leftIconImage == 0) ? Resource.Drawable.ico_toast_info : leftIconImage;
            FBPToast.MakeText(Activity, message, ToastState.Info, leftIconImage, duration).Show();
        }

        protected void ShowError(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
        {
            leftIconImage = (leftIconImage == 0) ? Resource.Drawable.ico_toast_error : leftIconImage;
            FBPToast.MakeText(Activity, message, ToastState.Error, leftIconImage, duration).Show();
        }

        protected void ShowWarning(string message, int leftIconImage = 0, ToastLength duration = ToastLength.Long)
        {
            leftIconImage = (leftIconImage == 0) ? Resource.Drawable.ico_toast_warning : leftIconImage;
            FBPToast.MakeText(Activity, message, ToastState.Warning, leftIconImage, duration).Show();
        }

        #region IFragmentResultListener
        /// <summary>
        /// The request key is not checked. A result without an action, or with an unknown action,
        /// is ignored. The dialog type and permissions are read from the result Bundle and
        /// forwarded.
        /// </summary>
        public void OnFragmentResult(string requestKey, Bundle result)
        {
            var action = result.GetString("action");
            if (action == null)
            {
                return;
            }

            var dialogType = result.GetInt("dialogType");
            var requiredPermissions = result.GetStringArray("requiredPermissions");
            if (action.Equals("PermissionDialogPositiveClick"))
            {
                PermissionDialogPositiveClick(dialogType, requiredPermissions);
            }
            else if (action.Equals("PermissionDialogNegativeClick"))
            {
                PermissionDialogNegativeClick(dialogType, requiredPermissions);
            }
        }
        #endregion
        /// <summary>
        /// Implemented by the fragment registered in FragmentsEventManager under
        /// CloseEventListenerId, so OnClosed can call it.
        /// </summary>
        public interface IBaseFragmentListener
        {
            void OnClosed(object sender, System.EventArgs e);
        }
    }

}
