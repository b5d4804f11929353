namespace VELSANIA.Plugins.ServiceAccess.UI
{
    using System;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using VELSANIA.Core;
    using VELSANIA.Core.Main.Profile.Controller;
    using VELSANIA.Core.Main.Profile.Model;
    using VELSANIA.Core.Resources.Strings;
    using VELSANIA.Plugins.ServiceAccess.Core;
    using VELSANIA.Plugins.ServiceAccess.Core.Controller;
    using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
    using VELSANIA.UI;
    using VELSANIA.UI.Main;
    using global::Common.Util;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Content;
    using Android.Content.Res;
    using Android.App;
    using Android.Util;
    using AndroidX.Fragment.App;
    using AndroidX.Core.Content;

    public class ServiceAccessRemoteFragment : BaseFragment, View.IOnTouchListener, IRemoteAccessFragment
    {
        public bool IsActivated
        {
            get 
            {
                return mIsActivated;
            }
            set
            {
                // The listener and title colour are refreshed on every set, even when the value
                // does not change. Setting the same value again reapplies the view state after the
                // view is recreated.
                if (mIsActivated != value)
                {
                    mIsActivated = value;
                }

                // Before OnCreateView, mRemoteView is null, so a value restored in OnCreate is
                // only reflected once OnViewCreated sets it again.
                if (mRemoteView != null)
                {
                    mRemoteView.SetOnTouchListener(mIsActivated ? this : null);
                }
                UpdateTitleColor(mIsActivated);
            }
        }

        public bool HasFullAccess
        {
            get
            {
                return mHasFullAccess;
            }
            set
            {
                if (mHasFullAccess != value)
                {
                    mHasFullAccess = value;
                }
            }
        }

        private ServiceAccessController mController;
        private ServiceAccessUIPlugin.ServiceAccessCacheData mCacheData;
        private ImageView mRemoteView;
        private ProgressBar mProgressBar;
        private Bitmap mImageBitmap;
        private float[] mMatrixValues = new float[9];
        private TextView mNoImageLabel;
        // Temp values used to setup the selected profile information
        private string mControllerId;
        private string mControllerName;
        private string mLocationName;
        // The values used to determine the screen size requested to the gateway.
        private int mScreenHeight;
        private int mScreenWidth;
        //Is showing password prompt now
        private Boolean mIsShowPasswordPrompt;
        // The pixels that will offset the top of the app's toolbar, for correct touch handling.
        private const int SCREEN_TOP_OFFSET = 20;
        private bool mIsActivated;
        private bool mHasFullAccess;
        private bool mIsTouchDown;
        private bool mIsOffline;
        private ServiceAccessRemoteRightMenuFragment mRightMenuFragment;
        private ServiceAccessPasswordDialog mServicePasswordDialog;
        private const string REMOTE_ACCESS_ISACTIVATED = "IsActivated";
        private const string REMOTE_ACCESS_CONTROLLERID = "ControllerId";
        private const string REMOTE_ACCESS_CONTROLLERNAME = "ControllerName";
        private const string REMOTE_ACCESS_LOCATION_NAME = "LocationName";
        private const int STATE_UNSAVED = -1;
        private static string SERVICEACCESSREMOTE_PASSWORD = "ServiceAccessRemotePasswordDialog";

        private Color mTouchCircleColor = Color.Aqua;
        private Paint mPaint;
        private TouchFeedback mTouchFeedback;
        private Android.Content.Res.Orientation mCurrentOrientation;
        private int mInSampleSize = -1;

        public ServiceAccessRemoteFragment() : base()
        {
            HasLeftMenu = false;
            HasRightMenu = true;

            HasTitle = true;
            IsContentFragment = true;

            mController = new ServiceAccessController();

            this.mPaint = new Paint();
            this.mPaint.SetStyle(Paint.Style.FillAndStroke);
            this.mPaint.Color = mTouchCircleColor;

            // mImageBitmap is still null at construction, so this call does nothing.
            RecycleBitmap();
        }

        /// <summary>
        /// Method to pass in the value of the currently selected location that will be used
        /// during initialization of the fragment.  During creation, load the settings from
        /// the database table corresponding to controllerId and locationName
        /// </summary>
        /// <param name="controllerId"> the controller id of the selected location</param>
        /// <param name="controllerName">the controller name of the selected location</param>
        /// <param name="locationName">the location name of the selected location</param>
        public void Initialize(string controllerId, string controllerName, string locationName, string macAddress = "")
        {
            mControllerId = controllerId;
            mControllerName = controllerName;
            mLocationName = locationName;
        }

        /// <summary>
        /// When a touch event is triggered on the screen the coordinates of the touch point are sent
        /// to the gateway.  If the activate service switch in the right menu is not switched the 
        /// touch point is checked to see if it is in the screen's graphical view. If it is, 
        /// the coordinates are determined relative to the window and gateway.
        /// </summary>
        /// <param name="v">the view corresponding to the fragment </param>
        /// <param name="e">the touch event on which touch occured</param>
        /// <returns>returns whether this event has been handled or not, in this case always </returns>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (!IsActivated)
            {
                // Returning false while not activated lets the touch pass through to other
                // listeners. The listener is normally detached in that state anyway.
                return false;
            }

            // The first touch after a rotation is dropped and only records the new orientation,
            // because mMatrixValues still holds the layout from before the rotation until a new
            // image is set.
            if (Resources.Configuration.Orientation != mCurrentOrientation)
            {
                mCurrentOrientation = Resources.Configuration.Orientation;
                return false;
            }

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    mIsTouchDown = true;

                    // get the X position of the touch point
                    float eventX = e.GetX();

                    // get the Y position of the touch point
                    float eventY = e.GetY();

                    // RecycleBitmap clears the drawable, so a touch between recycling and the next
                    // image finds no drawable and is handled like a missing bitmap.
                    BitmapDrawable drawable = (BitmapDrawable)mRemoteView.Drawable;
                    Bitmap imageBitmap = drawable?.Bitmap;
                    // A missing bitmap is treated like an offline gateway, which makes the
                    // right-menu switch refuse activation until a new screenshot arrives.
                    if(imageBitmap == null)
                    {
                        mIsOffline = true;
                        RecycleBitmap();
                        ShowNoImageLabel();
                        return false;
                    }

                    // Used to store the actual displayed values. These will not always be set, since not
                    // all ImageViews will have the same ScaleType.
                    float actualWidth = mMatrixValues[Matrix.MscaleX] * imageBitmap.Width;
                    float actualHeight = mMatrixValues[Matrix.MscaleY] * imageBitmap.Height;

                    float actualTop = mMatrixValues[Matrix.MtransY];
                    float actualLeft = mMatrixValues[Matrix.MtransX];

                    Point p = new Point();
                    p.X = (int)eventX;
                    p.Y = (int)eventY;

                    float eventXOnImage = eventX - actualLeft;
                    float eventYOnImage = eventY - actualTop;
                    float actualRight = actualLeft + actualWidth;
                    float actualBottom = actualTop + actualHeight;

                    // The left and top bounds are tested on image-relative values and the right
                    // and bottom on view-relative ones, so the right edge is inclusive and the
                    // bottom edge exclusive; touches in the letterbox bands around the image are
                    // consumed but send nothing.
                    if ((eventXOnImage >= 0) && (eventYOnImage >= 0) && (eventX <= actualRight) && (eventY < actualBottom))
                    {
                        // Update position of feeback circle
                        mTouchFeedback.UpdateTouchFeedback(p, imageBitmap.Width);

                        // Send coordinate to gateway
                        mController.TouchScreen((int)eventXOnImage, (int)eventYOnImage, (int)actualWidth, (int)actualHeight);
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.Move:
                    // Move is grouped with Up and Cancel, so the feedback circle is hidden as soon
                    // as the finger moves. Only Down sends a touch, so drags are never forwarded.
                    mTouchFeedback.IsTouchRemote = false;
                    break;
            }

            // Every action is reported as handled once activated and the orientation is unchanged,
            // including Down events that fall outside the image.
            return true;
        }

        /// <summary>
        /// This method is called when the fragment is first being created.  At this point the fragment has not 
        /// been attached to the host so GetPluginsHost will not return a valid object.  Any operation that requires
        /// plugins can only be invoked in onAttach (AttachaToActivity per compatiblity support) or later.
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // Restore value of members from saved state
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_ISACTIVATED))
                {
                    IsActivated = savedInstanceState.GetBoolean(REMOTE_ACCESS_ISACTIVATED);
                }

                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_CONTROLLERID))
                {
                    mControllerId = savedInstanceState.GetString(REMOTE_ACCESS_CONTROLLERID, string.Empty);
                }

                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_CONTROLLERNAME))
                {
                    mControllerName = savedInstanceState.GetString(REMOTE_ACCESS_CONTROLLERNAME, string.Empty);
                }

                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_LOCATION_NAME))
                {
                    mLocationName = savedInstanceState.GetString(REMOTE_ACCESS_LOCATION_NAME, string.Empty);
                }
            }

            mCurrentOrientation = Resources.Configuration.Orientation;

            if (PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey(ServiceAccessUIPlugin.NAME))
            {
                var plugin = (ServiceAccessUIPlugin)this.PluginsHost.Plugins[ServiceAccessUIPlugin.NAME];
                mCacheData = plugin.ListingCacheData;
            }
        }

        /// <summary>
        /// This method creates the main view of this fragment.  
        /// </summary>
        /// <param name="inflater"> the LayoutInflater object that can be used to inflate any views in the fragment </param>
        /// <param name="viewGroup"> the parent view that the fragment's UI should be attached</param>
        /// <param name="bundle"> If non-null, this fragment is being re-constructed from a previous saved state as given here. </param>
        /// <returns>return the View for the fragment's UI, or null. </returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = this.CreateView(inflater, viewGroup, bundle, Resource.Layout.serviceaccess_remote_view);
            mRemoteView = view.FindViewById<ImageView>(Resource.Id.ServiceAccessRemote_RemoteView);
            mRemoteView.SetOnTouchListener(null);
            
            mRemoteView.SetScaleType(ImageView.ScaleType.FitCenter);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ServiceAccessRemote_ProgressBar);
            mNoImageLabel = view.FindViewById<TextView>(Resource.Id.ServiceAccessRemote_Txt_NoImage);

            mTouchFeedback = new TouchFeedback(Context);
            mTouchFeedback.IsTouchRemote = false;
            var remoteLayout = view.FindViewById<RelativeLayout>(Resource.Id.ServiceAccessRemote_Layout);
            remoteLayout.AddView(mTouchFeedback);

            InitializeTitleBar();

            mServicePasswordDialog = new ServiceAccessPasswordDialog(ServiceAccessStrings.ServiceAccess_Remote_Dlg_EnterPassword_Title);

            return view;
        }

        /// <summary>
        /// Set the title of the location as the title bar title, and the app icon as its title bar icon.
        /// </summary>
        private void InitializeTitleBar()
        {
            TitleBarTitle = mControllerName;
            TitleBarIcon = Resource.Drawable.ic_service_access;
        }

        /// <summary>
        /// Create the right fragment (a quick view of the location in a list form).
        /// </summary>       
        public override AndroidX.Fragment.App.Fragment GetRightMenuFragment()
        {
            // A new right-menu instance is created on every call, and the handler is attached to
            // that instance. OnPause only detaches it from the most recent one.
            mRightMenuFragment = new ServiceAccessRemoteRightMenuFragment(this, false, false);
            mRightMenuFragment.ShowActivate = IsActivated;
            mRightMenuFragment.RightMenuShowActivateSwitchValueChanged += HandleOnRightMenuShowActivateSwitchValueChanged;
            return mRightMenuFragment;
        }

        /// <summary>
        /// Handler for the on off switch in the right menu that activates ios screen access
        /// </summary>
        /// <param name="activated"> if the switch is on(true) or off(false)</param>
        private void HandleOnRightMenuShowActivateSwitchValueChanged(bool activated)
        {
            if (activated)
            {
                // Mock mode, being offline and lacking write access are each checked before the
                // password prompt, and each resets both the switch and IsActivated.
                if (CoreManager.Instance.Machine.IsMock)
                {
                    mRightMenuFragment.ShowActivate = false;
                    IsActivated = false;
                    mRightMenuFragment.DisplayActivate = false;
                    RunOnUiThread(() =>
                    {
                        AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, ServiceAccessStrings.ServiceAccess_Error_DemoMode, Strings.App_Dialog_Ok, null, null, null, null, null);
                    }, "");
                    return;
                }

                if (mIsOffline)
                {
                    mRightMenuFragment.DisplayActivate = false;
                    mRightMenuFragment.ShowActivate = false;
                    IsActivated = false;
                    RunOnUiThread(() =>
                    {
                        AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, ServiceAccessStrings.ServiceAccess_Error_FailActivate, Strings.App_Dialog_Ok, null, null, null, null, null);
                    }, "");
                    return;
                }

                if (!HasFullAccess)
                {
                    mRightMenuFragment.DisplayActivate = false;
                    mRightMenuFragment.ShowActivate = false;
                    IsActivated = false;

                    string deviceName = CoreManager.Instance.IsMELVORIOPoultryApp() ? Strings.MELVORIO_AppName : Strings.BD_AppName;
                    string msg = string.Format(ServiceAccessStrings.ServiceAccess_Remote_Dlg_NoPermission, deviceName);
                    ErrorAlert(msg);
                    return;
                }

                //Show password prompt before activate
                if (!IsActivated)
                {
                    mIsShowPasswordPrompt = true;

                    // Handlers are removed before they are added each time the prompt opens, so
                    // opening it twice in one resume attaches them once; OnPause removes them.
                    mServicePasswordDialog.OnPasswordChanged -= HandleOnPasswordChanged;
                    mServicePasswordDialog.OnPasswordCancelled -= HandleOnPasswordCancelled;
                    mServicePasswordDialog.OnCancelled -= HandleOnCancelled;
                    mServicePasswordDialog.OnPasswordChanged += HandleOnPasswordChanged;
                    mServicePasswordDialog.OnPasswordCancelled += HandleOnPasswordCancelled;
                    mServicePasswordDialog.OnCancelled += HandleOnCancelled;

                    RunOnUiThread(() =>
                    {
                        if (AppState.Instance.CurrentActivity != null)
                        {
                            AppState.Instance.CurrentActivity.ShowDialog(mServicePasswordDialog, SERVICEACCESSREMOTE_PASSWORD);
                        }
                    }, "");
                    return;
                }
            }
            else
            {
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
                IsActivated = false;
                // Switching off resets the local state at once and then tells the gateway, without
                // waiting for the reply.
                TriggerActivate(IsActivated);
            }
        }

        /// <summary>
        /// Handler when cancel password dialog
        /// </summary>       
        private void HandleOnCancelled()
        {
            // This guard only resets the switch when the dismissal came from an open prompt; a
            // dismissal after a password was entered changes nothing.
            if (mIsShowPasswordPrompt)
            {
                mIsShowPasswordPrompt = false;
                mRightMenuFragment.DisplayActivate = false;
            }
        }

        /// <summary>
        /// Handler when click the negative button
        /// </summary>       
        private void HandleOnPasswordCancelled()
        {
            IsActivated = false;
            mIsShowPasswordPrompt = false;
            RunOnUiThread(() =>
            {
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
            }, "");
        }

        /// <summary>
        /// Handler for when password is changed in access service dialog
        /// </summary>
        /// <param name="password">new password</param>
        private void HandleOnPasswordChanged(string password)
        {
            mIsShowPasswordPrompt = false;
            ServerProfileController profileController = new ServerProfileController();
            ServerProfileTable selectedProfile = profileController.GetSelectedProfile();
            // A missing selected profile is handled like a wrong password: the screen is left and
            // an invalid-password alert is shown.
            if (selectedProfile == null)
            {
                IsActivated = false;
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
                if (AppState.Instance.CurrentActivity != null)
                {
                    AppState.Instance.CurrentActivity.PopBackStack();
                }
                ErrorAlert(Strings.App_Dialog_InvalidPassword);
                return;
            }
            if (selectedProfile.Password.Equals(password))
            {
                // IsActivated is set later, by HandleOnActivateServiceAccess, only when the
                // gateway confirms activation.
                TriggerActivate(true);
            }
            else
            {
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

        /// <summary>
        /// Update Title Color
        /// </summary>
        /// <param name="isActivated">true if it is in activated state</param>
        private void UpdateTitleColor(bool isActivated)
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (isActivated)
                    {
                        TitleBarTitleColor = Android.Graphics.Color.Red;
                    }
                    else
                    {
                        TitleBarTitleColor = new Color(ContextCompat.GetColor(this.Context, VELSANIA.UI.Resource.Color.default_title_indicator_text_color));
                    }
                }
            }, "");
        }

        /// <summary>
        /// Triggers the activation switch in the right menu
        /// </summary> 
        /// <param name="activated"> if the switch is on(true) or off(false)</param>
        private void TriggerActivate(bool activated)
        {
            mController.ActivateServiceAccess(activated);
        }

        /// <summary>
        /// Pop up alert
        /// </summary>
        /// <param name="message">Message to be displayed</param>
        private void ErrorAlert(string message)
        {
            RunOnUiThread(() =>
            {
                AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, message, Strings.App_Dialog_Ok, null, null, null, null, null);
            }, "");
        }

        /// <summary>
        /// Called when this fragment and its containing activity are Started
        /// load the remote screen with the settings from the database
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(CoreManager.Instance.ServerSettings.ServerName);

            mController.OnRemoteScreen += HandleOnRemoteScreen;
            mController.OnRemoteScreenLoading += HandleOnRemoteScreenLoading;
            mController.OnActivateServiceAccess += HandleOnActivateServiceAccess;

            // Event handlers are attached before polling starts so that the first response is not
            // missed. OnPause detaches them in reverse order.
            mController.StartDataPoll();

            RunOnUiThread(() =>
            {
                LoadRemoteScreen();
            }, "");

            // After a rotation or return from the background, the restored activated state is
            // confirmed again with the gateway, because OnPause deactivated it.
            if (IsActivated)
            {
                TriggerActivate(IsActivated);
            }
        }

        /// <summary>
        /// Called by the system when the device configuration changes while this fragment is part of the activity's current layout.
        /// This method will handle phone change the configuration from portrait to landscape the other way around.
        /// </summary>
        /// <param name="newConfig">the Configuration with which the parent activity was reconfigured</param>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            //auto-hide the header bar in landscape mode
            if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                (ParentActivity as BaseSlidingActivity).HideToolbar();
            }
            else
            {
                (ParentActivity as BaseSlidingActivity).ShowToolbar(true);
            }
        }

        private void LoadRemoteScreen()
        {
            IWindowManager manager = Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            DisplayMetrics displayMetrics = new DisplayMetrics();
            manager.DefaultDisplay.GetMetrics(displayMetrics);

            mScreenWidth = 0;
            mScreenHeight = 0;
            // The size requested from the gateway is always landscape, with the longer side as the
            // width, so it does not depend on the current device orientation.
            if (displayMetrics.HeightPixels > displayMetrics.WidthPixels)
            {
                mScreenWidth = displayMetrics.HeightPixels;
                mScreenHeight = displayMetrics.WidthPixels;
            }
            else
            {
                mScreenWidth = displayMetrics.WidthPixels;
                mScreenHeight = displayMetrics.HeightPixels;
            }
            mController.GetRemoteScreen(mControllerId, mScreenWidth, mScreenHeight);
        }

        public void ManualRefreshRemoteScreen()
        {
            // Polling is stopped and pending requests are cancelled first, so an older response
            // cannot overwrite the image requested here. Any active touch session is also turned
            // off.
            mController.StopDataPoll();
            mController.CancelAllRequest();
            RecycleBitmap();
            if (IsActivated)
            {
                TriggerActivate(false);
            }

            // mIsTouchDown makes the loading handler show the spinner for this refresh. It is
            // cleared once a new image is shown. Polling starts again, as only its timer fetches
            // the image requested here.
            mIsTouchDown = true;
            mController.StartDataPoll();
            LoadRemoteScreen();
        }

        /// <summary>
        /// Handler for when activating ios screen access completes
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">activate event args containing options needed for activating</param>
        private void HandleOnActivateServiceAccess(object sender, ActivateAccessEventArgs e)
        {
            if (!e.IsSuccess)
            {
                //need to show a popup saying access is revoked
                RevokeTouchAccess(ServiceAccessStrings.ServiceAccess_Error_FailActivate);
                mRightMenuFragment.DisplayActivate = false;
                mRightMenuFragment.ShowActivate = false;
                IsActivated = false;
                return;
            }

            mRightMenuFragment.DisplayActivate = e.Activated;
            IsActivated = e.Activated;
        }

        /// <summary>
        /// Handler for when refreshing the remote screen image
        /// </summary>
        private void HandleOnRemoteScreenLoading()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    //Only show spinner if it's the user's initiated touch down refresh
                    if (mIsTouchDown)
                    {
                        mProgressBar.Visibility = ViewStates.Visible;
                    }
                }
            }, "");
        }

        /// <summary>
        /// Handler for when remote screen is available
        /// </summary>
        /// <param name="sender">sender of event</param>
        /// <param name="e">remote screen event args</param>
        private void HandleOnRemoteScreen(object sender, RemoteScreenEventArgs e)
        {
            RunOnUiThread(() =>
            {
                if (mProgressBar.Visibility == ViewStates.Visible){
                    mProgressBar.Visibility = ViewStates.Gone;
                }
            }, "");

            // A null screenshot or an error marks the gateway offline. That blocks activation in
            // the right menu until a good screenshot clears the flag.
            if (e.ScreenShot == null || e.HasError)
            {
                mIsOffline = true;
                // Recycled on the UI thread, like OnPause, so the two never recycle it at once.
                RunOnUiThread(RecycleBitmap, "");
                ShowNoImageLabel();
                return;
            }

            mIsOffline = false;
            HasFullAccess = e.HasWriteAccess;

            bool isImageViewSet = false;
            Bitmap newBitmap = null;
            // An empty screenshot skips decoding and falls through to the no-image label, but it
            // still counts as online and updates HasFullAccess.
            if (e.ScreenShot.Length > 0)
            {
                try
                {
                    ShowMemoryInfo("before set");

                    //Decode Bitmap with options
                    BitmapFactory.Options options = new BitmapFactory.Options();

                    // The bounds pass runs only once per fragment instance, so the sample size
                    // stays fixed even if later screenshots differ in size. Reset mInSampleSize to
                    // -1 if the screenshot dimensions can change.
                    if (mInSampleSize == -1)
                    {
                        options.InJustDecodeBounds = true;
                        // With InJustDecodeBounds set, the decode only fills OutWidth and
                        // OutHeight and returns no pixels, so mImageBitmap is set to that result
                        // here, not to a decoded image.
                        mImageBitmap = BitmapFactory.DecodeByteArray(e.ScreenShot, 0, e.ScreenShot.Length, options);

                        //Calculate InSampleSize
                        mInSampleSize = CalculateInSampleSize(options, mScreenWidth, mScreenHeight);

                        // without setting inBitmap on device it is too hard to keep mem usage for detailed image to below ~.1MB)
                        // if you don't need a mutable bitmap, skip the setting inBitmap part so MemoryCacheUsage = .5MB
                        //It's recommended to set size in powers of 2 for better blurred image
                        options.InBitmap = mImageBitmap;
                    }

                    // This decode runs on every screenshot. When the bounds pass was skipped,
                    // options is new and InBitmap is unset, so each frame decodes into a freshly
                    // allocated bitmap.
                    options.InSampleSize = mInSampleSize;
                    options.InJustDecodeBounds = false;
                    newBitmap = BitmapFactory.DecodeByteArray(e.ScreenShot, 0, e.ScreenShot.Length, options);
                    options.InBitmap = newBitmap;

                    ShowMemoryInfo("after set");
                    // The decode returns null for bytes it cannot read, which shows the no-image
                    // label.
                    isImageViewSet = newBitmap != null;
                }
                catch (Java.Lang.Throwable ex)
                {
                    // Only an OutOfMemoryError frees the current bitmap. Any other Java error is
                    // swallowed without logging, and both paths leave isImageViewSet false, so the
                    // no-image label is shown.
                    if (ex.Class == Java.Lang.Class.FromType(typeof(Java.Lang.OutOfMemoryError)))
                    {
                        D.LogW("Load image failed: out of memory {0}", ex.Message);
                        // Recycled on the UI thread, like a failed screenshot, so the view is
                        // cleared before the bitmap it shows is recycled.
                        RunOnUiThread(RecycleBitmap, "");
                    }
                }
                catch (Exception ex)
                {
                    D.LogW("Load image failed: {0}", ex.Message);
                }
            }

            if (isImageViewSet)
            {
                // Each screenshot carries the current write permission. Losing it while activated
                // turns touch off and shows an alert whose OK button leaves the screen.
                if (IsActivated && !HasFullAccess)
                {
                    RevokeTouchAccess(ServiceAccessStrings.ServiceAccess_Remote_Dlg_PermissionRevoked);
                }

                RunOnUiThread(() =>
                {
                    mNoImageLabel.Visibility = ViewStates.Gone;
                    mRemoteView.Visibility = ViewStates.Visible;

                    // The new bitmap must be set on the UI thread after the old one is recycled.
                    // Recycling afterwards would release the bitmap now on screen.
                    mIsTouchDown = false;
                    RecycleBitmap();

                    mImageBitmap = newBitmap;

                    mRemoteView.SetImageBitmap(mImageBitmap);
                    // The matrix is read right after SetImageBitmap. If the view has not been laid
                    // out yet, the values may still describe the previous image until OnTouch
                    // reads them.
                    mRemoteView.ImageMatrix.GetValues(mMatrixValues);
                }, "");
            }    
            else
            {   
                ShowNoImageLabel();
            }
        }

        /// <summary>
        /// Calculate Image SampleSize to load bitmap
        /// </summary>
        /// <param name="options">BitmapFactory.Option</param>
        /// <param name="reqWidth">display width</param>
        /// <param name="reqHeight">display height</param>
        /// <returns>SampleSize according to image width & height</returns>
        private int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // An image no larger than the request in both dimensions is decoded at full size, with
            // a sample size of 1.
            if (height > reqHeight || width > reqWidth)
            {
                // Calculate ratios of height and width to requested height and width
                int heightRatio = height / 2;
                int widthRatio = width / 2;

                // Choose the largest ratio as inSampleSize value, this will guarantee
                // a final image with both dimensions larger than or equal to the
                // requested height and width.
                while ((heightRatio / inSampleSize) > reqHeight && (widthRatio / inSampleSize) > reqWidth)
                {
                    //must be a power of 2 for blurred image
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        private void ShowNoImageLabel()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Gone;
                    mRemoteView.Visibility = ViewStates.Gone;
                    mNoImageLabel.Text = ServiceAccessStrings.ServiceAccess_Error_NoImage;
                    mNoImageLabel.Visibility = ViewStates.Visible;
                }
            }, "");

        }

        private void RevokeTouchAccess(string message)
        {
            IsActivated = false;

            RunOnUiThread(() =>
            {
                EventHandler<DialogClickEventArgs> callback = (ss, ee) =>
                {
                    if (AppState.Instance.CurrentActivity != null)
                    {
                        AppState.Instance.CurrentActivity.PopBackStack();
                    }
                };

                AppState.Instance.CurrentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, message, Strings.App_Dialog_Ok, callback, null, null, null, null);
            }, "");
        }

        /// <summary>
        /// Empties the remote screen view and turns off data polling to the gateway
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            mController.StopDataPoll();
            mController.CancelAllRequest();
            if (IsActivated)
            {
                // The gateway session is always deactivated on pause, but IsActivated stays true,
                // so OnResume can reactivate it and OnSaveInstanceState can store it.
                TriggerActivate(false);
            }

            mController.OnRemoteScreen -= HandleOnRemoteScreen;
            mController.OnRemoteScreenLoading -= HandleOnRemoteScreenLoading;
            mController.OnActivateServiceAccess -= HandleOnActivateServiceAccess;
            mRightMenuFragment.RightMenuShowActivateSwitchValueChanged -= HandleOnRightMenuShowActivateSwitchValueChanged;
            mServicePasswordDialog.OnPasswordChanged -= HandleOnPasswordChanged;
            mServicePasswordDialog.OnPasswordCancelled -= HandleOnPasswordCancelled;
            mServicePasswordDialog.OnCancelled -= HandleOnCancelled;

            // The bitmap is released on pause to free memory. OnResume loads a new screenshot.
            RecycleBitmap();
        }

        private void ClearImageView(ImageView imageView)
        {
            BitmapDrawable bd = imageView.Drawable as BitmapDrawable;
            if (bd != null && bd.Bitmap != null)
            {
                bd.Bitmap.Recycle();
                bd.Bitmap.Dispose();
            }

            imageView.SetImageBitmap(null);
            imageView.SetImageDrawable(null);
        }

        /// <summary>
        /// Recycle current image bitmap after clear it from ImageView to free memory
        /// </summary>
        private void RecycleBitmap()
        {
            // When the bitmap was already recycled, the view is not cleared here, but the field is
            // still released and nulled. That is safe to repeat because the field is null
            // afterwards.
            if (mImageBitmap != null)
            {
                if (!mImageBitmap.IsRecycled)
                {
                    ShowMemoryInfo("before");

                    if (Activity != null)
                    {
                        // The view is cleared asynchronously on the UI thread while the bitmap is
                        // recycled immediately, so the view can briefly hold a recycled bitmap.
                        // Without an Activity, the view is not cleared at all.
                        Activity.RunOnUiThread(() =>
                        {
                            mRemoteView.SetImageBitmap(null);
                            mRemoteView.SetImageDrawable(null);
                        });
                    }
                }

                mImageBitmap.Recycle();
                mImageBitmap.Dispose();
                mImageBitmap = null;

                ShowMemoryInfo("after");
            }
        }

        private void ShowMemoryInfo(string message)
        {
            Android.App.ActivityManager.MemoryInfo info = new Android.App.ActivityManager.MemoryInfo();
            Android.App.ActivityManager.FromContext(Context).GetMemoryInfo(info);
            // TotalMem is only logged on API 16 and later, where it is available.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                D.LogD(string.Format("{3} : {0} - {1}/{2}", this, info.AvailMem, info.TotalMem, message));
            }
            else
            {
                D.LogD(string.Format("{2} : {0} - {1}", this, info.AvailMem, message));
            }
        }

        #region Fragment external methods

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // The saved state is applied again here because mRemoteView now exists, so the
                // touch listener matches the restored state.
                if (savedInstanceState.ContainsKey(REMOTE_ACCESS_ISACTIVATED))
                {
                    IsActivated = savedInstanceState.GetBoolean(REMOTE_ACCESS_ISACTIVATED);
                }
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(REMOTE_ACCESS_ISACTIVATED, this.IsActivated);
            // The controller id and names are saved because Initialize is not called again when
            // the system recreates the fragment.
            outState.PutString(REMOTE_ACCESS_CONTROLLERID, this.mControllerId);
            outState.PutString(REMOTE_ACCESS_CONTROLLERNAME, this.mControllerName);
            outState.PutString(REMOTE_ACCESS_LOCATION_NAME, this.mLocationName);
        }

        #endregion
    }
}
