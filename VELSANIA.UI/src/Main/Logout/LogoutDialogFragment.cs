using Android.App;
using Android.OS;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Logout
{
    /// <summary>
    /// Tells that the session with the server ended; OK logs out and leads back to the login.
    /// </summary>
    public class LogoutDialogFragment : BaseDialogFragment
    {
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Cancelable = false;
            return new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetTitle(Strings.App_Dialog_Warning_Title)
                .SetMessage(Strings.Logout_Message)
                .SetPositiveButton(Strings.App_Dialog_Ok, (sender, e) => CoreManager.Instance.Machine.Disconnect())
                .Create();
        }
    }

    /// <summary>
    /// Counts down to the automatic logout after the user's inactivity: a tap on the dialog
    /// keeps the session, the end of the countdown logs out.
    /// </summary>
    public class AutoLogoutDialogFragment : BaseDialogFragment
    {
        public const int COUNTDOWN_SECONDS = 10;

        private readonly Handler mHandler = new Handler();
        private AlertDialog mDialog;
        private int mSecondsLeft = COUNTDOWN_SECONDS;

        public event System.EventHandler AutoLogoutTimerEnded;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Cancelable = false;
            mDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetTitle(Strings.App_Dialog_Warning_Title)
                .SetMessage(string.Format(Strings.AutoLogout_Message, mSecondsLeft))
                .SetPositiveButton(Strings.AutoLogout_Btn_Stay, (sender, e) => CoreManager.Instance.Machine.RestartUserInactivityTimer(true))
                .Create();
            mHandler.PostDelayed(Tick, 1000);
            return mDialog;
        }

        private void Tick()
        {
            if (!mDialog.IsShowing)
            {
                return;
            }
            if (--mSecondsLeft > 0)
            {
                mDialog.SetMessage(string.Format(Strings.AutoLogout_Message, mSecondsLeft));
                mHandler.PostDelayed(Tick, 1000);
                return;
            }
            AutoLogoutTimerEnded?.Invoke(this, System.EventArgs.Empty);
            AppState.Instance.HandleAutoLogoutTimerExpired();
        }
    }
}
