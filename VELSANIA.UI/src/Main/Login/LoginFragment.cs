/*
 * Collects a server address, user name and password and passes them to the core machine's Connect,
 * then waits for the machine's state changes before moving on. OnResume fills the fields from the
 * selected server profile and subscribes HandleStateChanged, and OnPause unsubscribes it, so state
 * changes are handled only while this screen is in front. Login disables the button until the
 * machine reports either Connected, which opens the first view, or SYSTEM_UNAUTHENTICATED, which
 * enables the button again. Back asks for confirmation before the app closes.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.Profile;

namespace VELSANIA.UI.Main.Login
{
    /// <summary>
    /// The first screen: the server address, user and password, from the fields or from the
    /// selected server profile; Login connects and, once connected, opens the first plugin.
    /// </summary>
    public class LoginFragment : BaseFragment
    {
        private EditText mServer;
        private EditText mUser;
        private EditText mPassword;
        private Button mLogin;

        public static LoginFragment NewInstance()
        {
            return new LoginFragment();
        }

        public LoginFragment()
        {
            HasLeftMenu = false;
            HasRightMenu = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.login_view, container, false);
            mServer = view.FindViewById<EditText>(Resource.Id.login_txt_server);
            mUser = view.FindViewById<EditText>(Resource.Id.login_txt_username);
            mPassword = view.FindViewById<EditText>(Resource.Id.login_txt_password);
            mLogin = view.FindViewById<Button>(Resource.Id.login_btn_login);
            // The version label shows the APPVERSION entry of the machine's phone information.
            view.FindViewById<TextView>(Resource.Id.login_lbl_version).Text = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.APPVERSION];
            mLogin.Click += (sender, e) => Login();
            view.FindViewById<View>(Resource.Id.login_lbl_server).Click += (sender, e) =>
            {
                // A chosen profile brings the login back, filled from it in OnResume.
                var selector = ProfileSelectorFragment.NewInstance();
                selector.ProfileSelectorSelected += () => ParentActivity.PopBackStack(selector);
                // The selector is added to the back stack, so pressing back there also returns to
                // this screen without a choice.
                ParentActivity.SwitchContent(selector, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
            };
            return view;
        }

        /// <summary>Back on the first screen asks before the app closes; Yes leaves the product.</summary>
        public override bool OnBackPressed()
        {
            new ExitAlertDialog(Activity, (sender, e) =>
            {
                // The product is exited before the activity finishes.
                CoreManager.Instance.Machine.ExitFromProduct();
                Activity.Finish();
            }).Show();
            // Returning true marks the back press as handled, so the activity closes only through
            // the dialog's Yes.
            return true;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so text typed before opening the selector is overwritten
            // whenever a profile is selected; with SaveAuth false, user and password are cleared
            // rather than kept.
            var profile = new ServerProfileController().GetSelectedProfile();
            if (profile != null)
            {
                mServer.Text = profile.Uri;
                mUser.Text = profile.SaveAuth ? profile.Username : string.Empty;
                mPassword.Text = profile.SaveAuth ? profile.Password : string.Empty;
            }
            // Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
            // while the screen is visible.
            CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
        }

        public override void OnPause()
        {
            CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
            base.OnPause();
        }

        private void Login()
        {
            // && binds tighter than ||, so the alert shows when the server is blank, or when the
            // user is blank and the trimmed server is not Machine.MOCK_URI. For example, a blank
            // server shows the alert, while MOCK_URI with an empty user goes on to connect; the
            // password may always be empty.
            if (string.IsNullOrWhiteSpace(mServer.Text) || string.IsNullOrWhiteSpace(mUser.Text) && mServer.Text.Trim() != Machine.MOCK_URI)
            {
                ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, Strings.Login_Lbl_EmptyField, Strings.App_Dialog_Ok);
                return;
            }
            // The button stays disabled until HandleStateChanged sees Connected or
            // SYSTEM_UNAUTHENTICATED, so a second tap cannot start another connect in the
            // meantime.
            mLogin.Enabled = false;
            ParentActivity.HideSoftKeyboard(mPassword);
            // Server and user are trimmed; the password is passed exactly as typed.
            CoreManager.Instance.Machine.Connect(mServer.Text.Trim(), mUser.Text.Trim(), mPassword.Text);
        }

        private void HandleStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            // The body is posted to the UI thread because it touches views; by the time it runs
            // the fragment may be detached, and a null Activity then ends it.
            RunOnUiThread(() =>
            {
                if (Activity == null)
                {
                    return;
                }
                // Any other state leaves the button as it is.
                switch (e.CurrentState.Name)
                {
                    case SystemCoreState.Connected:
                        ParentActivity.InvokeFirstView();
                        break;
                    case SystemCoreState.SYSTEM_UNAUTHENTICATED:
                        mLogin.Enabled = true;
                        break;
                }
            });
        }
    }

    /// <summary>The login's policy language choice; the login flow keeps it as a login screen.</summary>
    public class LoginPolicyLanguageFragment : BaseFragment
    {
    }

    /// <summary>The login's policy page; the login flow keeps it as a login screen.</summary>
    public class LoginPolicyWebViewFragment : BaseFragment
    {
    }
}
