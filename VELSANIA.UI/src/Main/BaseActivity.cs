/*
 * Main launcher activity that hosts the sliding content fragments and keeps the screen in step
 * with the core state machine's login state. OnResume first acts on an expired auto-logout timer,
 * either by showing the auto-logout dialog again or by handing expiry to AppState, then reads the
 * state again to show the logout dialog or replace non-login content with a fresh LoginFragment;
 * OnPause undoes the logout dialog. The alert, logout and auto-logout dialogs are each tracked by
 * a fixed fragment-manager tag plus a held reference that their Dismissed handlers clear, and they
 * are only shown while IsResumed is true. Every touch is reported to the state machine before
 * dispatch, and notification extras are routed to a plugin by name. The auto-logout wait flag is
 * carried across recreation in the saved bundle.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Resources;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Main.Login;
using VELSANIA.UI.Main.Logout;
using VELSANIA.UI.Main.Profile;
using VELSANIA.UI.Main.Settings;
using VELSANIA.UI.Plugins;
using Xamarin.Essentials;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Fragment = AndroidX.Fragment.App.Fragment;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace VELSANIA.UI.Main
{
    /// <summary>
    /// SingleTop means a relaunch while this activity is on top arrives through OnNewIntent instead
    /// of a new instance, and the listed configuration changes are handled without recreating the
    /// activity, so rotation or keyboard changes do not go through save and restore.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/ApplicationStyle.NoTitle")]
    public class BaseActivity : BaseSlidingActivity
    {
        #region Private Fields

        private Handler mHandler = new Handler();
        /// <summary>
        /// Bundle key under which mWaitAutoLogout is written in OnSaveInstanceState and read back
        /// in OnCreate.
        /// </summary>
        private const string BUNDLE_TAG_WAIT_AUTOLOGOUT = "BundleWaitAutoLogout";
        /// <summary>
        /// Set true when an auto-logout dialog is requested and false only when that dialog's
        /// timer-ended event arrives; OnResume uses it to choose between showing the dialog again
        /// and calling AppState.HandleAutoLogoutTimerExpired.
        /// </summary>
        private bool mWaitAutoLogout = false;

        /// <summary>
        /// One tag per dialog kind; IsDialogDisplayed and InternalDismissDialog look dialogs up by
        /// these, and ShowDialog removes any older fragment with the same tag, so at most one
        /// dialog per tag is shown at a time.
        /// </summary>
        private const string DLG_ALERT_STR = "AlertDialog";
        private const string DLG_LOGOUT_STR = "LogoutDialog";
        private const string DLG_AUTO_LOGOUT_STR = "AutoLogoutDialog";

        /// <summary>
        /// References to the most recently created dialogs, cleared by their Dismissed handlers or
        /// the Dismiss methods; they can be non-null while nothing is on screen, because the Show
        /// methods create dialogs even while paused.
        /// </summary>
        private AlertDialogFragment mAlertDialog = null;
        private LogoutDialogFragment mLogoutDialog = null;
        private AutoLogoutDialogFragment mAutoLogoutDialog = null;

        #endregion // Private Fields

        /// <summary>
        /// The wizard host lives in the AppState singleton rather than in this instance; OnCreate
        /// binds it to this activity with Initialize and OnDestroy releases it with UnInitialize.
        /// </summary>
        protected UIWizardHost WizardHost
        {
            get { return AppState.Instance.WizardHost; }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the current content is not a BaseFragment.
        /// </summary>
        protected BaseFragment BaseContent
        {
            get { return (BaseFragment)Content; }
        }

        /// <summary>
        /// True between OnResume and OnPause; dialogs requested while it is false are created but
        /// not handed to the fragment manager.
        /// </summary>
        public bool IsResumed { get; set; }

        /// <summary>
        /// Identifier of the notification channel registered in CreateNotificationChannel.
        /// </summary>
        private readonly string CHANNEL_ID = "velsania_notification";

        public BaseActivity ()
            : base ()
        {
            IsResumed = false;
        }

        /// <summary>
        /// Constructor used by the runtime when wrapping an existing Java instance; IsResumed keeps
        /// its default of false.
        /// </summary>
        protected BaseActivity (IntPtr javaReference, JniHandleOwnership transfer)
            : base (javaReference, transfer)
        {
        }

        protected override void OnCreate (Bundle bundle)
        {
            D.LogD(string.Format ("Start {0} - {1}: {2}", AppState.Instance.Application, this, Intent));

            // Set before base.OnCreate, so anything reached from the base creation that reads
            // AppState.Instance.CurrentActivity already gets this instance.
            AppState.Instance.CurrentActivity = this;

            base.OnCreate (bundle);

            // Xamarin.Essentials needs the activity and bundle passed to Platform.Init before its
            // APIs are used from this activity.
            Platform.Init(this, bundle);
            EnableCrashReporting();

            // The bundle is null on a first start; after recreation the saved wait flag is
            // restored, so an auto-logout dialog that was pending is shown again in OnResume
            // instead of the expiry being handled at once.
            if (bundle != null)
            {
                if (bundle.ContainsKey(BUNDLE_TAG_WAIT_AUTOLOGOUT))
                    mWaitAutoLogout = bundle.GetBoolean(BUNDLE_TAG_WAIT_AUTOLOGOUT);
            }

            WizardHost.Initialize(this);

            // Applies the locale chosen in the app settings to the base context during creation.
            ResourceHelper.UpdateLocale (BaseContext, Core.CoreManager.Instance.AppSettings.SelectedLocale);

            // A launch from a notification carries its extras on the starting Intent; later
            // notifications on the running instance take the same route through OnNewIntent.
            HandleNotificationIntent (Intent.Extras);

            // Cleared after the first creation; while it is true, IsContentValid's default branch
            // rejects every fragment.
            AppState.Instance.FirstUiStart = false;

            D.LogD(string.Format("End {0} - {1}: {2}", AppState.Instance.Application, this, Intent));

            CreateNotificationChannel();
        }

        /// <summary>
        /// Only logs memory figures; TotalMem is read from JellyBean on because the field does not
        /// exist on older API levels.
        /// </summary>
        public override void OnTrimMemory (TrimMemory level)
        {
            base.OnTrimMemory (level);

            ActivityManager.MemoryInfo memInfo = new ActivityManager.MemoryInfo ();

            ActivityManager am = ActivityManager.FromContext (this);
            am.GetMemoryInfo (memInfo);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean) {
                D.LogD (string.Format ("{0} - {1}/{2}", this, memInfo.AvailMem, memInfo.TotalMem));
            } else {
                D.LogD (string.Format ("{0} - {1}", this, memInfo.AvailMem));
            }
        }

        protected override void OnDestroy ()
        {
            // Released before base.OnDestroy, mirroring the Initialize call in OnCreate.
            WizardHost.UnInitialize();

            ActivityManager.MemoryInfo memInfo = new ActivityManager.MemoryInfo ();

            ActivityManager am = ActivityManager.FromContext (this);

            am.GetMemoryInfo (memInfo);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean) {
                D.LogD (string.Format ("{0} - {1}/{2}", this, memInfo.AvailMem, memInfo.TotalMem));
            } else {
                D.LogD (string.Format ("{0} - {1}", this, memInfo.AvailMem));
            }

            base.OnDestroy ();
        }

        protected override void OnRestoreInstanceState (Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState (savedInstanceState);

            D.LogD (string.Format ("{0} - {1}", AppState.Instance.Application, this));
        }

        protected override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);

            D.LogD (string.Format ("{0} - {1}", AppState.Instance.Application, this));

            // Saved so OnCreate can restore whether an auto-logout dialog was still waiting when
            // the activity was torn down.
            outState.PutBoolean(BUNDLE_TAG_WAIT_AUTOLOGOUT, mWaitAutoLogout);
        }

        protected override void OnResume ()
        {
            D.LogD(string.Format ("{0} - {1}", AppState.Instance.Application, this));

            // Set before the dialog calls below, because ShowAutoLogoutDialog and ShowLogoutDialog
            // only display their dialogs while IsResumed is true.
            IsResumed = true;

            base.OnResume ();

            // Expiry is acted on only in the six states listed below; in any other state an
            // expired timer is left as is. Example: expired in SYSTEM_AUTHENTICATED with
            // mWaitAutoLogout true shows the auto-logout dialog unless one is already under its
            // tag; with it false, AppState handles the expiry.
            if (CoreManager.Instance.Machine.IsAutoLogoutTimerExpired())
            {
                SystemCoreState currentState = Core.CoreManager.Instance.Machine.State.Name;

                switch (currentState)
                {
                    case SystemCoreState.SYSTEM_AUTHENTICATED:
                    case SystemCoreState.SYSTEM_LANGUAGE_CHANGED:
                    case SystemCoreState.SYSTEM_HANDLING_ALARM:
                    case SystemCoreState.SYSTEM_SHOWING_ALARM:
                    case SystemCoreState.SYSTEM_LOGGING_OUT:
                    case SystemCoreState.SYSTEM_STOPPING_ALARM:
                        {
                            if (mWaitAutoLogout)
                            {
                                if (!IsAutoLogoutDialogDisplayed)
                                {
                                    ShowAutoLogoutDialog();
                                }
                            }
                            else
                            {
                                D.LogD("Activity OnResume HandleAutoLogoutTimerExpired");
                                AppState.Instance.HandleAutoLogoutTimerExpired();
                            }
                        }
                        break;
                }
            }
            else
            {
                // Restart the user inactivity timer.
                Core.CoreManager.Instance.Machine.RestartUserInactivityTimer(false);
            }

            // The state is read again here, so any change made by the timer handling above decides
            // which branch runs.
            switch (Core.CoreManager.Instance.Machine.State.Name)
            {
                case SystemCoreState.SYSTEM_LOGGED_OUT:

                    // Guarded by tag, so returning to the activity while the logout dialog is
                    // still attached does not stack a second one.
                    if (!IsLogoutDialogDisplayed)
                    {
                        D.LogD("ShowLogoutDialog");

                        ShowLogoutDialog();
                    }

                    break;

                case SystemCoreState.SYSTEM_UNAUTHENTICATED:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE_AND_PASSWORD:
                    {
                        D.LogD("HideLogoutDialog");

                        DismissLogoutDialog();

                        // Only these five login-flow fragment types are kept; any other content is
                        // replaced by a new LoginFragment with the back stack cleared. OnPause and
                        // IsContentValid use the same list, so keep all three in step.
                        Type currentType = this.Content.GetType();

                        if (currentType != typeof(LoginFragment) &&
                                currentType != typeof(LoginPolicyLanguageFragment) &&
                                currentType != typeof(LoginPolicyWebViewFragment) &&
                                currentType != typeof(ProfileSelectorFragment) &&
                                currentType != typeof(ProfileEditorFragment))
                        {
                            D.LogD("SwitchContent - LoginFragment");

                            SwitchContent(LoginFragment.NewInstance(),
                                BaseSlidingActivity.EChangeFragmentType.CLEAR_BACK_STACK);
                        }

                        break;
                    }

                // In these states the current content and dialogs are left untouched.
                case SystemCoreState.SYSTEM_AUTHENTICATED:
                case SystemCoreState.SYSTEM_HANDLING_ALARM:
                case SystemCoreState.SYSTEM_LANGUAGE_CHANGED:
                case SystemCoreState.SYSTEM_LOGGING_OUT:
                case SystemCoreState.SYSTEM_SHOWING_ALARM:
                case SystemCoreState.SYSTEM_STOPPING_ALARM:
                    {
                        break;
                    }

                case SystemCoreState.SYSTEM_IDLE:
                default:

                    break;
            }
        }

        protected override void OnPause()
        {
            D.LogD(string.Format("{0} - {1}", AppState.Instance.Application, this));

            // Cleared first, so dialogs requested from here on are created but not shown until the
            // next resume.
            IsResumed = false;

            switch (Core.CoreManager.Instance.Machine.State.Name)
            {
                // Logged out with the logout dialog showing: the dialog is dismissed and non-login
                // content replaced before base.OnPause runs; if no logout dialog is showing,
                // nothing changes.
                case SystemCoreState.SYSTEM_LOGGED_OUT:

                    if (IsLogoutDialogDisplayed)
                    {
                        D.LogD("HideLogoutDialog");

                        DismissLogoutDialog();

                        Type currentType = this.Content.GetType();

                        if (currentType != typeof(LoginFragment) &&
                                currentType != typeof(LoginPolicyLanguageFragment) &&
                                currentType != typeof(LoginPolicyWebViewFragment) &&
                                currentType != typeof(ProfileSelectorFragment) &&
                                currentType != typeof(ProfileEditorFragment))
                        {
                            D.LogD("SwitchContent - LoginFragment");
                            SwitchContent(LoginFragment.NewInstance(),
                                BaseSlidingActivity.EChangeFragmentType.CLEAR_BACK_STACK);
                        }
                    }

                    break;

                case SystemCoreState.SYSTEM_UNAUTHENTICATED:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE_AND_PASSWORD:
                case SystemCoreState.SYSTEM_AUTHENTICATED:
                case SystemCoreState.SYSTEM_HANDLING_ALARM:
                case SystemCoreState.SYSTEM_LANGUAGE_CHANGED:
                case SystemCoreState.SYSTEM_LOGGING_OUT:
                case SystemCoreState.SYSTEM_SHOWING_ALARM:
                case SystemCoreState.SYSTEM_STOPPING_ALARM:
                    {
                        break;
                    }

                case SystemCoreState.SYSTEM_IDLE:
                default:

                    break;
            }

            base.OnPause ();
        }

        protected override void OnNewIntent(Intent intent)
        {
            D.LogD(string.Format("{0} - {1}:{2}", AppState.Instance.Application, this, intent));

            base.OnNewIntent(intent);

            HandleNotificationIntent (intent.Extras);
        }

        protected override void OnStart()
        {
            D.LogD(string.Format("{0} - {1}", AppState.Instance.Application, this));

            base.OnStart();
        }

        protected override void OnStop()
        {
            D.LogD(string.Format("{0} - {1}", AppState.Instance.Application, this));

            base.OnStop();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // The interaction is reported before dispatch, so it counts even when dispatch then
            // fails.
            Core.CoreManager.Instance.Machine.HandleOnUserInteraction();

            bool retVal;
            try
            {
                // An IllegalArgumentException thrown from the Java dispatch is logged and the
                // touch reported as not consumed instead of crashing the activity.
                retVal = base.DispatchTouchEvent(ev);
            }
            catch (Java.Lang.IllegalArgumentException e)
            {
                D.LogD(string.Format("DispatchTouchEvent IllegalArgumentException: {0}", e.Message));
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Looks up the plugin named by the PluginName extra and passes it the whole bundle; a null
        /// bundle, missing plugin host, missing extra or unknown name all do nothing, and the cast
        /// throws if the plugin under that name is not a BaseUIPlugin.
        /// </summary>
        private void HandleNotificationIntent(Bundle bundle)
        {
            if (bundle != null && Core.CoreManager.Instance.PluginHost != null)
            {
                string pluginName = bundle.GetString("PluginName");

                if (pluginName != null && Core.CoreManager.Instance.PluginHost.Plugins.ContainsKey(pluginName))
                {
                    ((BaseUIPlugin)Core.CoreManager.Instance.PluginHost.Plugins[pluginName]).HandleNotificationIntent(bundle);
                }
            }
        }

        /// <summary>
        /// Every state yields a new LoginFragment; the alarm states only add a warning log before
        /// doing the same.
        /// </summary>
        protected override ISlidingFragment GetRootFragment()
        {
            D.LogD("{0}", Core.CoreManager.Instance.Machine.State.Name);

            switch (Core.CoreManager.Instance.Machine.State.Name)
            {
                case SystemCoreState.SYSTEM_IDLE:
                case SystemCoreState.SYSTEM_LOGGED_OUT:
                case SystemCoreState.SYSTEM_UNAUTHENTICATED:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE_AND_PASSWORD:
                case SystemCoreState.SYSTEM_AUTHENTICATED:
                case SystemCoreState.SYSTEM_LANGUAGE_CHANGED:
                case SystemCoreState.SYSTEM_STOPPING_ALARM:
                case SystemCoreState.SYSTEM_FAILED:
                case SystemCoreState.SYSTEM_LOGGING_OUT:
                default:
                    return LoginFragment.NewInstance();

                case SystemCoreState.SYSTEM_HANDLING_ALARM:
                case SystemCoreState.SYSTEM_SHOWING_ALARM:
                    
                    D.LogW("Use login fragment to invoke default fragment: {0}", Core.CoreManager.Instance.Machine.State.Name);
                    return LoginFragment.NewInstance();
            }
        }

        /// <summary>
        /// In the listed states only the five login-flow fragment types are valid and null is
        /// invalid, e.g. in SYSTEM_AUTHENTICATED a ProfileEditorFragment gives true and any other
        /// fragment false. In all other states, such as the alarm states or SYSTEM_FAILED, any
        /// non-null fragment is valid once FirstUiStart is cleared.
        /// </summary>
        protected override bool IsContentValid(ISlidingFragment fragment)
        {
            D.LogD("{0}: {1}", Core.CoreManager.Instance.Machine.State.Name, fragment);

            switch (Core.CoreManager.Instance.Machine.State.Name)
            {
                case SystemCoreState.SYSTEM_IDLE:
                case SystemCoreState.SYSTEM_LOGGED_OUT:
                case SystemCoreState.SYSTEM_UNAUTHENTICATED:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE:
                case SystemCoreState.SYSTEM_AUTHENTICATED:
                case SystemCoreState.SYSTEM_LANGUAGE_CHANGED:
                case SystemCoreState.SYSTEM_LOGGING_OUT:
                case SystemCoreState.SYSTEM_STOPPING_ALARM:
                case SystemCoreState.SYSTEM_WAIT_FOR_ACCESS_CODE_AND_PASSWORD:
                    {
                        if (fragment != null)
                        {
                            Type currentType = fragment.GetType();

                            if (currentType != typeof(LoginFragment) &&
                                currentType != typeof(LoginPolicyLanguageFragment) &&
                                currentType != typeof(LoginPolicyWebViewFragment) &&
                                currentType != typeof(ProfileSelectorFragment) &&
                                currentType != typeof(ProfileEditorFragment))
                            {
                                return false;
                            }
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                default:
                    return !AppState.Instance.FirstUiStart && fragment != null;
            }
        }

        /// <summary>
        /// Does nothing when there is no plugin host. Otherwise the first UI plugin is invoked with
        /// a cleared back stack, or AboutFragment is shown when there is none, and then a warning
        /// alert follows if at least one IUIPlugin reports ANDROID_ONLY or IOS_AND_ANDROID support;
        /// the loop stops at the first such plugin.
        /// </summary>
        public void InvokeFirstView()
        {
            PluginsHost pluginHost = Core.CoreManager.Instance.PluginHost;

            D.LogD("InvokeFirstView - {0}", pluginHost);

            if (pluginHost != null)
            {
                var firstUIPlugin = pluginHost.GetFirstUIPlugin();

                if (firstUIPlugin != null)
                {
                    firstUIPlugin.Invoke(Core.CoreManager.Instance.PluginHost, new PluginInvokeParam(this, EChangeFragmentType.CLEAR_BACK_STACK));
                }
                else
                {
                    SwitchContent(new AboutFragment(), EChangeFragmentType.CLEAR_BACK_STACK);
                }

                bool needWarning = false;

                foreach (var item in pluginHost.Plugins)
                {
                    if (item.Value is IUIPlugin)
                    {
                        if (item.Value.SupportedState == PluginSupportedState.ANDROID_ONLY ||
                            item.Value.SupportedState == PluginSupportedState.IOS_AND_ANDROID)
                        {
                            needWarning = true;

                            break;
                        }
                    }
                }

                if (needWarning)
                {
                    CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Warning_Title,
                        VELSANIA.Core.Resources.Strings.Strings.General_Some_Feature_Disable,
                        VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok);
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself first, so each subscription triggers it once; the rest repeats
        /// InvokeFirstView's steps but reads PluginHost without a null check.
        /// </summary>
        private void OnWizardCompleted()
        {
            Core.CoreManager.Instance.PluginHost.WizardCompleted -= OnWizardCompleted;

            var firstUIPlugin = Core.CoreManager.Instance.PluginHost.GetFirstUIPlugin();

            if (firstUIPlugin != null)
            {
                firstUIPlugin.Invoke(Core.CoreManager.Instance.PluginHost, new PluginInvokeParam(this, EChangeFragmentType.CLEAR_BACK_STACK));
            }
            else
            {
                SwitchContent(new AboutFragment(), EChangeFragmentType.CLEAR_BACK_STACK);
            }

            bool needWarning = false;

            foreach (var item in Core.CoreManager.Instance.PluginHost.Plugins)
            {
                if (item.Value is IUIPlugin)
                {
                    if (item.Value.SupportedState == PluginSupportedState.ANDROID_ONLY ||
                        item.Value.SupportedState == PluginSupportedState.IOS_AND_ANDROID)
                    {
                        needWarning = true;

                        break;
                    }
                }
            }

            if (needWarning)
            {
                CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Warning_Title,
                    VELSANIA.Core.Resources.Strings.Strings.General_Some_Feature_Disable,
                    VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok);
            }
        }

        public void ShowSoftKeyboard (View v)
        {
            // Below API 11 the Forced flag is used, otherwise Implicit.
            if ((int) Android.OS.Build.VERSION.SdkInt < 11) {
                ShowSoftKeyboard (v, ShowFlags.Forced);
            } else {
                ShowSoftKeyboard (v, ShowFlags.Implicit);
            }
        }

        public void ShowSoftKeyboard (View v, ShowFlags flags)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService (Context.InputMethodService);

            // A null view does nothing. Below API 11 the keyboard is toggled without reference to
            // the view, with ImplicitOnly as hide flag; from API 11 it is shown for the given
            // view.
            if (v != null) {
                if ((int)Android.OS.Build.VERSION.SdkInt < 11) {
                    imm.ToggleSoftInput (flags, HideSoftInputFlags.ImplicitOnly);
                } else {
                    imm.ShowSoftInput (v, flags);
                }
            }
        }

        public void HideSoftKeyboard (View v)
        {
            HideSoftKeyboard (v, HideSoftInputFlags.NotAlways);
        }

        public void HideSoftKeyboard (View v, HideSoftInputFlags flags)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService (Context.InputMethodService);

            // The window token comes from the view, so a null view does nothing; below API 11 the
            // passed flags are ignored in favour of None.
            if (v != null) {
                var token = v.WindowToken;

                if ((int)Android.OS.Build.VERSION.SdkInt < 11) {
                    imm.HideSoftInputFromWindow (token, HideSoftInputFlags.None);
                } else {
                    imm.HideSoftInputFromWindow (token, flags);
                }
            }
        }

        public void PopBackStack()
        {
            PopBackStack(GetContentFragment());
        }

        /// <summary>
        /// Pops only when f is the current content and its Context is a FragmentActivity, otherwise
        /// a warning is logged; the cast throws if the Context is another type. ISlidingFragment
        /// content is notified before PopBackStackImmediate runs synchronously.
        /// </summary>
        public void PopBackStack(Fragment f)
        {
            FragmentActivity currentActivity = f != null ? (FragmentActivity)f.Context : null;

            if (f != null && currentActivity != null && currentActivity.SupportFragmentManager != null && f == Content)
            {
                if (f is ISlidingFragment)
                    ((ISlidingFragment)f).NotifyClosed();

                currentActivity.SupportFragmentManager.PopBackStackImmediate();
            }
            else
            {
                D.LogW("Pop back stack problem: " + f);
            }
        }

        protected Fragment GetContentFragment()
        {
            return (Fragment)Content;
        }

        /// <summary>
        /// Does nothing when the dialog is already added. Otherwise any older fragment under the
        /// tag is removed in the same transaction, the transaction is put on the back stack so Back
        /// reverses it, and DialogFragment.Show commits it under the tag.
        /// </summary>
        public void ShowDialog(DialogFragment dialog, string tag)
        {
            D.LogD("ShowDialog - {0}, {1}", tag, dialog);

            if (!dialog.IsAdded)
            {
                FragmentTransaction ft = SupportFragmentManager.BeginTransaction();

                Fragment prev = SupportFragmentManager.FindFragmentByTag(tag);

                if (prev != null)
                {
                    D.LogD("ShowDialog - Remove old dialog{0}, {1}", tag, prev);

                    ft.Remove(prev);
                }

                ft.AddToBackStack(null);

                dialog.Show(ft, tag);
            }
        }

        public void DismissDialog(Core.Resources.Dialogs.BaseDialogFragment dialog, string tag)
        {
            // When a fragment with this tag is on screen, it is found and removed by tag, which
            // also covers instances restored after recreation. Otherwise the held reference is
            // dismissed directly, unless it was made while paused and never given to the
            // fragment manager.
            if (IsDialogDisplayed(tag))
            {
                // Dismissing by tag also reaches a dialog the fragment manager recreated, which
                // the held reference would not.
                InternalDismissDialog(tag);
            }
            else
            {
                if (dialog != null && dialog.FragmentManager != null)
                {
                    dialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// Finds the dialog by tag, dismisses it and removes it in one committed transaction; if
        /// nothing is found, or the fragment under the tag is not a DialogFragment, the transaction
        /// is abandoned uncommitted.
        /// </summary>
        protected void InternalDismissDialog(string tag)
        {
            D.LogD("DismissDialog - {0}", tag);

            FragmentTransaction ft = SupportFragmentManager.BeginTransaction();

            DialogFragment prev = SupportFragmentManager.FindFragmentByTag(tag) as DialogFragment;
            if (prev != null)
            {
                D.LogD("DismissDialog found - {0}, {1}", tag, prev);

                prev.Dismiss();

                ft.Remove(prev);

                prev = null;

                ft.Commit();
            }
        }

        /// <summary>
        /// Builds an alert from strings without showing it; null handlers and null negative or
        /// neutral texts are passed on unchanged.
        /// </summary>
        public AlertDialogFragment CreateAlert(string title, string message, string positiveText,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null, string negativeText = null,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null, string neutralText = null,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null)
        {
            AlertDialogFragment dialog = AlertDialogFragment.NewInstance(message, title, positiveText, negativeText, neutralText);

            dialog.PositiveButtonEventHandler = positiveEventHandler;
            dialog.NegativeButtonEventHandler = negativeEventHandler;
            dialog.NeutralButtonEventHandler = neutralEventHandler;

            return dialog;
        }

        /// <summary>
        /// Resource-id variant; the default of -1 for negative and neutral ids is passed through to
        /// NewInstance unchanged.
        /// </summary>
        public AlertDialogFragment CreateAlert(
            int titleResId, int messageResId, int positiveTextResId,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null, int negativeTextResId = -1,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null, int neutralTextResId = -1,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null)
        {
            AlertDialogFragment dialog = AlertDialogFragment.NewInstance(messageResId, titleResId, positiveTextResId, negativeTextResId, neutralTextResId);

            dialog.PositiveButtonEventHandler = positiveEventHandler;
            dialog.NegativeButtonEventHandler = negativeEventHandler;
            dialog.NeutralButtonEventHandler = neutralEventHandler;

            return dialog;
        }

        /// <summary>
        /// While resumed the alert becomes the tracked one, gets the dismiss handler and is shown
        /// under the alert tag, replacing any older alert fragment. While paused nothing is shown
        /// and the return is whichever alert is currently held, possibly null or an earlier one.
        /// </summary>
        public AlertDialogFragment ShowAlert(AlertDialogFragment dialog)
        {
            if (IsResumed)
            {
                mAlertDialog = dialog;

                mAlertDialog.Dismissed += HandleAlertDialogDismissed;

                ShowDialog(mAlertDialog, DLG_ALERT_STR);
            }

            return mAlertDialog;
        }

        public AlertDialogFragment CreateAndShowAlert(string title, string message, string positiveText,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null, string negativeText = null,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null, string neutralText = null,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null)
        {
            AlertDialogFragment dialog = CreateAlert(title, message, positiveText, positiveEventHandler, negativeText, negativeEventHandler, neutralText, neutralEventHandler);

            return ShowAlert(dialog);
        }

        public AlertDialogFragment CreateAndShowAlert(
            int titleResId, int messageResId, int positiveTextResId,
            EventHandler<DialogClickEventArgs> positiveEventHandler = null, int negativeTextResId = -1,
            EventHandler<DialogClickEventArgs> negativeEventHandler = null, int neutralTextResId = -1,
            EventHandler<DialogClickEventArgs> neutralEventHandler = null)
        {
            AlertDialogFragment dialog = CreateAlert(titleResId, messageResId, positiveTextResId, positiveEventHandler, negativeTextResId, negativeEventHandler, neutralTextResId, neutralEventHandler);

            return ShowAlert(dialog);
        }

        public void DismissAlertDialog(AlertDialogFragment dialog)
        {
            DismissDialog(dialog, DLG_ALERT_STR);
            // Cleared even when the alert was not on screen, so a paused alert is dropped as well.
            mAlertDialog = null;
        }

        /// <summary>
        /// The sender check keeps a late Dismissed event from an older alert from clearing the
        /// reference to a newer one; lock(this) serialises this with the Show methods that also
        /// lock on the activity.
        /// </summary>
        private void HandleAlertDialogDismissed(object sender, DialogDismissEventArgs e)
        {
            lock (this)
            {
                (sender as AlertDialogFragment).Dismissed -= HandleAlertDialogDismissed;

                if (mAlertDialog == sender)
                {
                    mAlertDialog = null;
                }
                else
                {
                    D.LogW("HandleDialogDismissed - Dialog dismissed is not same as current instance.");
                }
            }
        }

        /// <summary>
        /// Creates a dialog only if none is attached under the logout tag. While paused the new
        /// dialog is stored but not shown; OnResume in SYSTEM_LOGGED_OUT then finds nothing under
        /// the tag and creates a fresh one, replacing the stored reference.
        /// </summary>
        public void ShowLogoutDialog()
        {
            lock (this)
            {
                if (!IsLogoutDialogDisplayed)
                {
                    mLogoutDialog = new LogoutDialogFragment();

                    mLogoutDialog.Dismissed += HandleLogoutDialogDismissed;

                    if (IsResumed)
                    {
                        ShowDialog(mLogoutDialog, DLG_LOGOUT_STR);
                    }
                }
            }
        }

        private void HandleLogoutDialogDismissed(object sender, DialogDismissEventArgs e)
        {
            lock (this)
            {
                D.LogD("HandleLogoutDialogDismissed");

                (sender as LogoutDialogFragment).Dismissed -= HandleLogoutDialogDismissed;

                mLogoutDialog = null;
            }
        }

        public void ShowAutoLogoutDialog()
        {
            lock (this)
            {
                if (!IsAutoLogoutDialogDisplayed)
                {
                    // Set even when the dialog cannot be shown yet, so OnResume and a saved bundle
                    // still know an auto-logout dialog is pending.
                    mWaitAutoLogout = true;

                    mAutoLogoutDialog = new AutoLogoutDialogFragment();

                    mAutoLogoutDialog.AutoLogoutTimerEnded += HandleAutoLogoutTimerEnded;
                    mAutoLogoutDialog.Dismissed += HandleAutoLogoutDismissed;

                    if (IsResumed)
                    {
                        ShowDialog(mAutoLogoutDialog, DLG_AUTO_LOGOUT_STR);
                    }
                }
            }
        }

        private void HandleAutoLogoutTimerEnded(object sender, EventArgs e)
        {
            // The flag is changed on the UI thread; afterwards an expired timer in OnResume goes
            // straight to AppState.HandleAutoLogoutTimerExpired instead of showing the dialog
            // again.
            RunOnUiThread(() =>
            {
                mWaitAutoLogout = false;
            });
        }

        /// <summary>
        /// Both handlers attached in ShowAutoLogoutDialog are removed from the sender before the
        /// reference is cleared; mWaitAutoLogout is left as the timer event set it.
        /// </summary>
        private void HandleAutoLogoutDismissed(object sender, DialogDismissEventArgs e)
        {
            lock (this)
            {
                D.LogD("HandleAutoLogoutDismissed");

                (sender as AutoLogoutDialogFragment).AutoLogoutTimerEnded -= HandleAutoLogoutTimerEnded;
                (sender as AutoLogoutDialogFragment).Dismissed -= HandleAutoLogoutDismissed;

                mAutoLogoutDialog = null;
            }
        }

        public void DismissLogoutDialog()
        {
            DismissDialog(mLogoutDialog, DLG_LOGOUT_STR);
            // The reference is cleared even when the dialog was never shown, so a logout dialog
            // created while paused is discarded.
            mLogoutDialog = null;
        }

        public void DismissAutoLogoutDialog()
        {
            DismissDialog(mAutoLogoutDialog, DLG_AUTO_LOGOUT_STR);
            // Clears the reference but not mWaitAutoLogout, so OnResume can still show the dialog
            // again after an expired timer.
            mAutoLogoutDialog = null;
        }

        public bool IsAlertDialogDisplayed
        {
            get
            {
                return IsDialogDisplayed(DLG_ALERT_STR);
            }
        }

        public bool IsLogoutDialogDisplayed
        {
            get
            {
                return IsDialogDisplayed(DLG_LOGOUT_STR);
            }
        }

        public bool IsAutoLogoutDialogDisplayed
        {
            get
            {
                return IsDialogDisplayed(DLG_AUTO_LOGOUT_STR);
            }
        }

        /// <summary>
        /// True only when a fragment is registered under the tag and currently added; a held
        /// reference that never reached the fragment manager does not count.
        /// </summary>
        public bool IsDialogDisplayed(string tag)
        {
            var prev = SupportFragmentManager.FindFragmentByTag(tag);

            return prev != null && prev.IsAdded;
        }

        private void EnableCrashReporting()
        {
            var appSecretKey = "YOUR_APP_CENTER_SECRET";

            // Starts App Center with its Analytics and Crashes modules and debug-level logging; it
            // runs on every OnCreate.
            AppCenter.Start(appSecretKey, typeof(Analytics), typeof(Crashes));

            AppCenter.LogLevel = LogLevel.Debug;
        }

        private void CreateNotificationChannel()
        {
            // Notification channels exist only from Android O, so older versions return without
            // registering one.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            var channel = new NotificationChannel(CHANNEL_ID, "Alarm Notifications", NotificationImportance.Default);
            channel.Description = string.Empty;

            var notificationManager = (NotificationManager)ApplicationContext.GetSystemService(NotificationService);
            // Registering a channel with an existing id does not add a second channel, so repeated
            // calls from OnCreate are harmless.
            notificationManager.CreateNotificationChannel(channel);
        }
    }

}
