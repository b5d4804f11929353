using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.ServiceAccess.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using System;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    /// <summary>
    /// Fragment that shows a controller's remote web interface in a WebView, letterboxed to the
    /// controller's aspect ratio. Touch input reaches the page only while IsActivated is true, and
    /// activation requires write access plus a re-entered server password.
    /// </summary>
    public class ServiceAccessRemoteWebFragment : BaseFragment, IRemoteAccessFragment, View.IOnTouchListener
    {
        #region CONST

        private const string REMOTE_ACCESS_ISACTIVATED = "WebIsActivated";

        private const string REMOTE_ACCESS_CONTROLLERID = "WebControllerId";

        private const string REMOTE_ACCESS_CONTROLLERNAME = "WebControllerName";

        private const string REMOTE_ACCESS_LOCATION_NAME = "WebLocationName";

        private const string REMOTE_ACCESS_MAC_ADDRESS = "WebMacAddress";

        private const int STATE_UNSAVED = -1;

        #endregion

        #region Private Member Variables

        //Holds a reference to the right menu
        ServiceAccessRemoteRightMenuFragment mRightMenuFragment;

        //Password Dialog
        ServiceAccessPasswordDialog mServicePasswordDialog;

        //Layout Components
        ProgressBar mProgressBar;
        TextView mProgressText;
        View mProgressBG;
        WebView mWebView;
        RelativeLayout mWebLayout;
        private bool mIsOffline;
        private bool mIsActivated;
        private bool mHasFullAccess;
        private bool mIsShowPasswordPrompt;
        private const string HtmlErrorFormat = "<html><head><style type='text/css'>body{{padding:100px 0;text-align: center;height: 200px;font-size:20px;}}</style></head><body><p><h1>{0}</h1></p></body></html>";

        //Web Service Access Methods
        private ServiceAccessController mController;
        private ServiceAccessUIPlugin.ServiceAccessCacheData mCacheData;

        //Variables to store Controller Information
        private string mControllerId;
        private string mControllerName;
        private string mLocationName;
        private string mMacAddress;
        private int mWebViewHeight;
        private int mWebViewWidth;
        private double aspectRatio;

        static string SERVICEACCESSREMOTE_PASSWORD = "ServiceAccessRemotePasswordDialog";

        #endregion

        #region Properties

        public bool IsActivated
        {
            get
            {
                return mIsActivated;
            }
            set
            {
                if(mIsActivated != value)  
                {
                    mIsActivated = value;
                }
                // Runs on every assignment, even when the value is unchanged, so setting the same
                // value again still refreshes the title colour, for example after a restore.
                UpdateTitleColor(mIsActivated);
            }
        }

        /// <summary>
        /// Returning true consumes the touch, so while not activated every touch on the WebView is
        /// swallowed and the remote page stays view-only. Returning false lets the WebView handle
        /// taps once control is unlocked.
        /// </summary>
        public bool OnTouch(View view, MotionEvent e)
        {
            return !IsActivated;
        }

        #endregion

        #region Constructor

        public ServiceAccessRemoteWebFragment()
        {
#if DEBUG
            WebView.SetWebContentsDebuggingEnabled(true);
#endif
            HasLeftMenu = false;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;
            mIsOffline = false;
        }

        public void Initialize(string controllerId, string controllerName, string locationName, string macAddress)
        {
            mController = new ServiceAccessController(controllerId);
            mControllerId = controllerId;
            mControllerName = controllerName;
            mLocationName = locationName;
            mMacAddress = macAddress;
        }

        #endregion

        #region Life-cycle Events

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_ISACTIVATED))
                {
                    mIsActivated = savedInstanceState.GetBoolean(REMOTE_ACCESS_ISACTIVATED);
                }
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_CONTROLLERID))
                {
                    mControllerId = savedInstanceState.GetString(REMOTE_ACCESS_CONTROLLERID,string.Empty);
                }
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_CONTROLLERNAME))
                {
                    mControllerName = savedInstanceState.GetString(REMOTE_ACCESS_CONTROLLERNAME,string.Empty);
                }
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_LOCATION_NAME))
                {
                    mLocationName = savedInstanceState.GetString(REMOTE_ACCESS_LOCATION_NAME,string.Empty);
                }
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_MAC_ADDRESS))
                {
                    mMacAddress = savedInstanceState.GetString(REMOTE_ACCESS_MAC_ADDRESS,string.Empty);
                }
            }

            // Initialize is not called again when the system recreates the fragment, so the
            // controller is made here from the restored id.
            if (mController == null)
            {
                mController = new ServiceAccessController(mControllerId);
            }

            if (PluginsHost != null && PluginsHost.Plugins != null)
            {
                if (PluginsHost.Plugins.ContainsKey(ServiceAccessUIPlugin.NAME))
                {
                    var plugin = (ServiceAccessUIPlugin)PluginsHost.Plugins[ServiceAccessUIPlugin.NAME];
                    mCacheData = plugin.ListingCacheData;
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.serviceaccess_webview);

            mWebView = view.FindViewById<WebView>(Resource.Id.ServiceAccessRemote_WebView);
            mProgressBar = (ProgressBar)view.FindViewById(Resource.Id.ServiceAccessWeb_ProgressBar);
            mProgressText = (TextView)view.FindViewById(Resource.Id.ServiceAccessRemote_lblLoadProgress);
            mProgressBG = view.FindViewById(Resource.Id.ServiceAccessRemote_ProgressBG);

            mWebLayout = view.FindViewById<RelativeLayout>(Resource.Id.ServiceAccessWebViewLayout);

            InitializeTitleBar();

            //Init Password Dialog
            mServicePasswordDialog = new ServiceAccessPasswordDialog(ServiceAccessStrings.ServiceAccess_Remote_Web_EnterPassword_Title);

            //Set the Aspect Ratio for the Webview
            view.Post(async () =>
            {
                // The width reported for the controller picks the ratio. Below 1280 the ratio is
                // 5:3, so a 1024 wide screen maps to 1024x614. At 1280 or more it is 1.6, so 1280
                // maps to 1280x800.
                var width = await mController.GetWebViewWidth(mControllerId);
                if (width < 1280)
                {
                    aspectRatio = 5.0 / 3.0;
                }
                else
                {
                    aspectRatio = 1.6;
                }
                // LoadWebView runs before the layout size is read, because the size is only known
                // once the view has been laid out, which is why this whole block is posted to the
                // view.
                LoadWebView();

                // The size is cached here because HandleOnPageFinished resizes later from these
                // stored values, not from a fresh measurement; OnConfigurationChanged reads them
                // again for the new orientation.
                mWebViewHeight = mWebLayout.Height;
                mWebViewWidth = mWebLayout.Width;
                ResizeWebView(mWebViewHeight, mWebViewWidth);
            });

            return view;
        }

        public override void OnDestroyView()
        {
            // Loading a blank page before the view is destroyed stops the remote page from running
            // or loading after the fragment's view is gone.
            mWebView.LoadUrl("about:blank");
            mWebView.ClearHistory();
            // These unsubscriptions match the += done each time a password prompt is shown.
            // Without them the dialog would keep this destroyed fragment alive and call into it.
            mServicePasswordDialog.OnPasswordChanged -= HandleOnPasswordChanged;
            mServicePasswordDialog.OnPasswordCancelled -= HandleOnPasswordCancelled;
            mServicePasswordDialog.OnCancelled -= HandleOnCancelled;
            // Only the activate handler is removed here; the mirror handler added in
            // GetRightMenuFragment is not.
            mRightMenuFragment.RightMenuShowActivateSwitchValueChanged -= HandleOnRightMenuShowActivateSwitchValueChanged;
            base.OnDestroyView();
        }

        private void InitializeTitleBar()
        {
            TitleBarTitle = mControllerName;
            TitleBarIcon = Resource.Drawable.ic_service_access;
        }

        #endregion

        #region Right Menu Events

        public override AndroidX.Fragment.App.Fragment GetRightMenuFragment()
        {
            // A new menu fragment is built each time, and it is seeded from the current activation
            // and mirror settings so the switches show the real state.
            mRightMenuFragment = new ServiceAccessRemoteRightMenuFragment(this, false, true);
            mRightMenuFragment.ShowActivate = mIsActivated;
            mRightMenuFragment.MirrorEnabled = mController.Settings.UseMirrorAccess;
            mRightMenuFragment.RightMenuShowActivateSwitchValueChanged += HandleOnRightMenuShowActivateSwitchValueChanged;
            mRightMenuFragment.RightMenuMirrorSwitchValueChanged += HandleMirrorChanged;
            return mRightMenuFragment;
        }

        private void HandleMirrorChanged(bool mirror)
        {
            mController.Settings.UseMirrorAccess = mirror;
            mController.Settings.Update();
            // Reloads the page so the new mirror setting takes effect right away.
            ManualRefreshRemoteScreen();
        }

        private void HandleOnRightMenuShowActivateSwitchValueChanged(bool activated)
        {
            // The checks run in a fixed order: demo mode, then offline, then no permission. Each
            // one resets both switches and IsActivated before it returns, so a refused activation
            // never leaves the menu showing "on".
            if (activated)
            {
                //Device In Demo Mode
                if (CoreManager.Instance.Machine.IsMock)
                {
                    mRightMenuFragment.ShowActivate = false;
                    IsActivated = false;
                    mRightMenuFragment.DisplayActivate = false;

                    if (AppState.Instance.CurrentActivity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
                           ServiceAccessStrings.ServiceAccess_Error_Web_DemoMode, Strings.App_Dialog_Ok, null, null, null, null, null);

                        });
                    }
                    return;
                }

                //Offline
                if (mIsOffline)
                {
                    mRightMenuFragment.DisplayActivate = false;
                    mRightMenuFragment.ShowActivate = false;
                    IsActivated = false;
                    if (AppState.Instance.CurrentActivity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
                                 ServiceAccessStrings.ServiceAccess_Error_Web_FailActivate, Strings.App_Dialog_Ok, null, null, null, null, null);

                        });
                    }
                    return;
                }

                //No Permission
                if (!mHasFullAccess)
                {
                    mRightMenuFragment.DisplayActivate = false;
                    mRightMenuFragment.ShowActivate = false;
                    IsActivated = false;

                    if (AppState.Instance.CurrentActivity != null)
                    {
                        // The app name placed in the message depends on which app flavour is
                        // running.
                        var appName = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                        var message = string.Format(ServiceAccessStrings.ServiceAccess_Remote_Web_NoPermission, appName);
                        Activity.RunOnUiThread(() =>
                        {
                            AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
                                 message, Strings.App_Dialog_Ok, null, null, null, null, null);

                        });
                    }
                    return;
                }
                else
                {
                    // The password is asked for only when not already activated. Handlers are
                    // removed before they are added, so each is attached once however often the
                    // prompt opens; OnDestroyView removes them.
                    if (!IsActivated) {
                        //Request for password
                        mIsShowPasswordPrompt = true;
                        mServicePasswordDialog.OnPasswordChanged -= HandleOnPasswordChanged;
                        mServicePasswordDialog.OnPasswordCancelled -= HandleOnPasswordCancelled;
                        mServicePasswordDialog.OnCancelled -= HandleOnCancelled;
                        mServicePasswordDialog.OnPasswordChanged += HandleOnPasswordChanged;
                        mServicePasswordDialog.OnPasswordCancelled += HandleOnPasswordCancelled;
                        mServicePasswordDialog.OnCancelled += HandleOnCancelled;

                        Activity.RunOnUiThread(() =>
                        {

                            if (AppState.Instance.CurrentActivity != null)
                            {
                                AppState.Instance.CurrentActivity.ShowDialog(mServicePasswordDialog, SERVICEACCESSREMOTE_PASSWORD);
                            }
                        });
                    }
                }
            }
            else
            {
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
                IsActivated = false;

                // Turning off deactivates at once on the controller; no password is needed.
                TriggerActivate(IsActivated);
            }
        }

        private void HandleOnCancelled()
        {
            // The flag makes sure that only a dismissal of a prompt this fragment opened resets
            // the menu switch.
            if(mIsShowPasswordPrompt)
            {
                mIsShowPasswordPrompt = false;
                mRightMenuFragment.DisplayActivate = false;
            }
        }

        private void HandleOnPasswordCancelled()
        {
            IsActivated = false;
            mIsShowPasswordPrompt = false;
            Activity.RunOnUiThread(() =>
            {
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
            });
        }

        private void HandleOnPasswordChanged(string password)
        {
            mIsShowPasswordPrompt = false;
            ServerProfileController profileController = new ServerProfileController();
            ServerProfileTable profileTable = profileController.GetSelectedProfile();

            // With no selected server profile the password cannot be checked, so the screen is
            // left as if the password were wrong.
            if (profileTable == null)
            {
                //User may be offline
                IsActivated = false;
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
                if (AppState.Instance.CurrentActivity != null)
                {
                    AppState.Instance.CurrentActivity.PopBackStack();
                }
                ErrorAlert(Strings.App_Dialog_InvalidPassword);
            }
            else
            {
                // This is a plain comparison with the password stored in the profile. Activation
                // also requires write access, so a correct password without it does nothing.
                if (profileTable.Password.Equals(password))
                {
                    if (mHasFullAccess)
                    {
                        TriggerActivate(true);
                    }
                }
                else
                {
                    //Invalid password popup
                    IsActivated = false;
                    mRightMenuFragment.DisplayActivate = false;
                    mRightMenuFragment.ShowActivate = false;
                    if (AppState.Instance.CurrentActivity != null)
                    {
                        AppState.Instance.CurrentActivity.PopBackStack();
                    }
                    ErrorAlert(Strings.App_Dialog_InvalidPassword);
                }
            }
        }

        private void UpdateTitleColor(bool isActivated)
        {
            Activity.RunOnUiThread(() =>
            {
                // Title colours are changed only while resumed. A change made while paused is
                // picked up when IsActivated is set again, for example in OnViewCreated or from
                // the activation callback.
                if (IsResumed)
                {
                    if (isActivated)
                    {
                        // A red title shows that touch control of the controller is active.
                        TitleBarTitleColor = Color.Red;
                    }
                    else
                    {
                        TitleBarTitleColor = new Color(ContextCompat.GetColor(Context, VELSANIA.UI.Resource.Color.default_title_indicator_text_color));
                    }
                }
            });
        }

        #endregion

        private void TriggerActivate(bool activated)
        {
            // mController is set by Initialize, or by OnCreate for a fragment that was restored
            // without it being called.
            if (mController != null)
            {
                mController.ActivateServiceAccess(activated);
            }
        }

        private void ErrorAlert(string message)
        {
            if (AppState.Instance.CurrentActivity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
                       message, Strings.App_Dialog_Ok, null, null, null, null, null);
                });
            }
        }

        private void ResizeWebView(int layoutHeight, int layoutWidth)
        {
            // Sometimes the fragment has disappeared by now, maybe because of a screen rotation
            if (Context == null)
            {
                return;
            }

            var WVLP = mWebView.LayoutParameters;

            var orientation = Context.Resources.Configuration.Orientation;
            // In landscape the height is fixed and the width derived from it, for example a height
            // of 600 at 1.6 gives a width of 960. In portrait the width is fixed, for example a
            // width of 800 at 5:3 gives a height of 480.
            if (orientation == Android.Content.Res.Orientation.Landscape)
            {
                WVLP.Width = (int)(layoutHeight * aspectRatio);
                WVLP.Height = layoutHeight;
            }
            else
            {
                WVLP.Height = (int)(layoutWidth / aspectRatio);
                WVLP.Width = layoutWidth;
            }

            // The progress overlay is kept the same size as the WebView so it covers only the page
            // area.
            var progressBGLP = mProgressBG.LayoutParameters;
            progressBGLP.Width = WVLP.Width;
            progressBGLP.Height = WVLP.Height;
        }

        private void LoadWebView()
        {
            ShowProgressBar();
            var remoteAccessUrl = mController.GetRemoteAccessUrl(mControllerId, false);

            // An empty URL is taken to mean the controller cannot be reached. Later activation
            // attempts are then refused as offline.
            if (string.IsNullOrEmpty(remoteAccessUrl))
            {
                mIsOffline = true;
                HideProgressBar();
                return;
            }

            var webviewClient = new RemoteWebViewClient(Context, mMacAddress, remoteAccessUrl);
            webviewClient.OnPageLoadingFinished += HandleOnPageFinished;
            mWebView.SetWebViewClient(webviewClient);

            var chromeClient = new RemoteWebChromeClient();
            chromeClient.OnLoadProgress += HandleOnLoadProgress;
            mWebView.SetWebChromeClient(chromeClient);

            var webSettings = mWebView.Settings;
            webSettings.AllowFileAccess = true;
            webSettings.LoadWithOverviewMode = true;
            webSettings.UseWideViewPort = true;
            webSettings.AllowContentAccess = true;
            webSettings.JavaScriptEnabled = true;
            webSettings.DomStorageEnabled = true;
            webSettings.SetRenderPriority(WebSettings.RenderPriority.High);
            webSettings.CacheMode = CacheModes.Normal;
            webSettings.BuiltInZoomControls = true;
            webSettings.DisplayZoomControls = false;

            // Phone information is sent as extra request headers with the page load.
            var extraHeader = CoreManager.Instance.Machine.PhoneInformation;

            if (mHasFullAccess)
            {
                mWebView.LoadUrl(remoteAccessUrl, extraHeader);
                // The touch gate is installed only when the real page loads; the error page has no
                // listener.
                mWebView.SetOnTouchListener(this);
            }
            else
            {
                var appname = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                var message = string.Empty;
                var htmlErrorString = string.Empty;
                message = string.Format(ServiceAccessStrings.ServiceAccess_Remote_Web_NoPermission, appname);
                htmlErrorString = string.Format(HtmlErrorFormat, message);
                // A null base URL keeps the inline error page separate from the remote site.
                mWebView.LoadDataWithBaseURL(null, htmlErrorString, "text/html", "UTF-8", null);
            }
            mWebView.Visibility = ViewStates.Visible;
        }

        #region Life-cycle Events

        public override void OnResume()
        {
            base.OnResume();
            mController.OnActivateServiceAccess += HandleOnActivateServiceAccess;
            SetSubTitle(CoreManager.Instance.ServerSettings.ServerName);
            // Write access is re-read on every resume, so permission changes are picked up. A
            // fragment that was activated when paused is re-activated on the controller.
            mHasFullAccess = mController.HasWriteAccess();
            if (IsActivated)
            {
                TriggerActivate(IsActivated);
            }
        }

        /// <summary>
        /// Unlike LoadWebView, this does not replace the clients or settings. It only reloads the
        /// URL or the no-permission page.
        /// </summary>
        public void ManualRefreshRemoteScreen()
        {
            var remoteAccessUrl = mController.GetRemoteAccessUrl(mControllerId, false);
            mHasFullAccess = mController.HasWriteAccess();
            var extraHeader = CoreManager.Instance.Machine.PhoneInformation;
            if (mHasFullAccess)
            {
                if (!string.IsNullOrEmpty(remoteAccessUrl))
                {
                    ShowProgressBar();
                    mWebView.LoadUrl(remoteAccessUrl, extraHeader);
                }
                else
                {
                    mIsOffline = true;
                }
            }
            else
            {
                var appname = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                var message = string.Empty;
                var htmlErrorString = string.Empty;
                message = string.Format(ServiceAccessStrings.ServiceAccess_Remote_Web_NoPermission, appname);
                htmlErrorString = string.Format(HtmlErrorFormat, message);
                mWebView.LoadDataWithBaseURL(null, htmlErrorString, "text/html", "UTF-8", null);
            }
        }

        private void HandleOnActivateServiceAccess(object sender, ActivateAccessEventArgs e)
        {
            // A failed activation alerts the user, and dismissing the alert leaves the screen,
            // through RevokeTouchAccess.
            if (!e.IsSuccess)
            {
                RevokeTouchAccess(ServiceAccessStrings.ServiceAccess_Error_Web_FailActivate);
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
                IsActivated = false;
                return;
            }
            // On success the switch state follows the controller's reported state, not the user's
            // request.
            mRightMenuFragment.DisplayActivate = e.Activated;
            IsActivated = e.Activated;
        }

        private void HandleOnPageFinished()
        {
            HideProgressBar();
            // The page size is reapplied after each load using the cached layout size.
            ResizeWebView(mWebViewHeight, mWebViewWidth);
        }

        private void HandleOnLoadProgress(int progress)
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.SetProgress(progress, true);
                    mProgressText.Text = string.Format("{0} %", progress);

                }
            },"");
        }

        private void RevokeTouchAccess(string message)
        {
            IsActivated = false;
            if (AppState.Instance.CurrentActivity != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    EventHandler<Android.Content.DialogClickEventArgs> handler = (ss, ee) =>
                    {
                        if (AppState.Instance.CurrentActivity != null)
                        {
                            AppState.Instance.CurrentActivity.PopBackStack();
                        }
                    };

                    AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
                       message, Strings.App_Dialog_Ok, handler, null, null, null, null);
                });
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Polling and pending requests are stopped while the fragment is not visible. The
            // handler is re-added in OnResume, so it is attached exactly once while resumed.
            mController.StopDataPoll();
            mController.CancelAllRequest();
            mController.OnActivateServiceAccess -= HandleOnActivateServiceAccess;
        }

        private void ShowMemoryInfo(string message)
        {
            ActivityManager.MemoryInfo outInfo = new ActivityManager.MemoryInfo();
            var activityManager = ActivityManager.FromContext(Context);
            activityManager.GetMemoryInfo(outInfo);

            // API level 16 is the level at which TotalMem becomes available, so older devices log
            // available memory only.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                D.LogD(string.Format("{3} : {0} - {1}/{2}", this, outInfo.AvailMem, outInfo.TotalMem, message));
            }
            else
            {
                D.LogD(string.Format("{2} : {0} - {1}", this, outInfo.AvailMem, message));
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            if (savedInstanceState != null && savedInstanceState.ContainsKey(REMOTE_ACCESS_ISACTIVATED))
            {
                // Setting this through the property, not just the field as OnCreate does, also
                // restores the title colour.
                IsActivated = savedInstanceState.GetBoolean(REMOTE_ACCESS_ISACTIVATED);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(REMOTE_ACCESS_ISACTIVATED, IsActivated);
            // Initialize's values are saved because a recreated fragment would otherwise lose
            // them.
            outState.PutString(REMOTE_ACCESS_CONTROLLERID, mControllerId);
            outState.PutString(REMOTE_ACCESS_CONTROLLERNAME, mControllerName);
            outState.PutString(REMOTE_ACCESS_LOCATION_NAME, mLocationName);
            outState.PutString(REMOTE_ACCESS_MAC_ADDRESS, mMacAddress);
        }

        #endregion

        #region Override Methods

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Landscape hides the toolbar to give the page more height. The resize that follows
            // is posted so it reads the layout size of the new orientation once it is laid out.
            if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                ((BaseSlidingActivity)ParentActivity).HideToolbar();
            }
            else
            {
                ((BaseSlidingActivity)ParentActivity).ShowToolbar(true);
            }

            mWebLayout.Post(() =>
            {
                mWebViewHeight = mWebLayout.Height;
                mWebViewWidth = mWebLayout.Width;
                ResizeWebView(mWebViewHeight, mWebViewWidth);
            });
        }
        #endregion

        #region UI

        void ShowProgressBar()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Visible;
                    mProgressText.Visibility = ViewStates.Visible;
                    mProgressBG.Visibility = ViewStates.Visible;
                    mProgressText.Text = "0 %";
                    mProgressBar.Progress = 0;
                }
            },"");
        }

        void HideProgressBar()
        {   
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Gone;
                    mProgressText.Visibility = ViewStates.Gone;
                    mProgressBG.Visibility = ViewStates.Gone;
                }
            },"");
        }

        #endregion
    }
}
