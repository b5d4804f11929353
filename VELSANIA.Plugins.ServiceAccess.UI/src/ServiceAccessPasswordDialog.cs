/*
 * Shows a password prompt built from an inflated layout inside an AlertDialog, with a
 * caller-supplied message and OK and Cancel buttons. OK raises OnPasswordChanged with the typed
 * text, and Cancel raises OnPasswordCancelled. Cancelling the dialog itself, for example with
 * Back, goes through the fragment's cancel listener and raises OnCancelled. Builder and Password
 * only work after OnCreateDialog has built the view and the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.UI;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class ServiceAccessPasswordDialog : BaseDialogFragment
    {
        /// <summary>
        /// Raised only by the OK button handler, with the text at that moment. With no subscriber,
        /// OnResume dismisses the dialog.
        /// </summary>
        public event ServiceAccessPasswordDialogHandler OnPasswordChanged;
        /// <summary>
        /// Raised by the Cancel button. OnCancelled is separate and fires when the dialog is
        /// cancelled rather than when a button is pressed.
        /// </summary>
        public event ServiceAccessNegativeHandler OnPasswordCancelled;
        public event ServiceAccessCancelHandler OnCancelled;
        public delegate void ServiceAccessPasswordDialogHandler(string password);
        public delegate void ServiceAccessNegativeHandler();
        public delegate void ServiceAccessCancelHandler();

        private EditText mInputPassword;
        private AlertDialog.Builder mDialogBuilder;
        private AlertDialog mDialog;

        /// <summary>
        /// Null until OnCreateDialog runs. Changing the builder afterwards does not affect mDialog,
        /// which has already been created from it.
        /// </summary>
        public AlertDialog.Builder Builder
        {
            get { return mDialogBuilder; }
        }

        /// <summary>
        /// Reads the EditText live, so it throws a NullReferenceException if read before
        /// OnCreateDialog has assigned mInputPassword.
        /// </summary>
        public string Password
        {
            get { return mInputPassword.Text; }
        }

        private readonly string mPasswordMessage;

        public ServiceAccessPasswordDialog(string passwordMessage)
        {
            mPasswordMessage = passwordMessage;
        }
        #region DialogFragment Overrides
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var view = LayoutInflater.From(Activity).Inflate(Resource.Layout.serviceaccess_password_view, null, false);

            var messageTextView = view.FindViewById<TextView>(Resource.Id.ServiceAccessRemote_lbl_message);
            messageTextView.Text = mPasswordMessage;
            var passwordLabel = view.FindViewById<TextView>(Resource.Id.ServiceAccessRemote_lbl_password);
            passwordLabel.Text = ServiceAccessStrings.ServiceAccess_Remote_Dlg_EnterPassword;
            mInputPassword = view.FindViewById<EditText>(Resource.Id.ServiceAccessRemote_txt_password);
            // Together with StateVisible on the window below, this opens the soft keyboard on the
            // password field when the dialog shows.
            mInputPassword.RequestFocus();

            mDialogBuilder = new AlertDialog.Builder(Activity);
            if (view.Parent != null)
                ((ViewGroup)view).RemoveView(view);

            mDialogBuilder.SetView(view);
            mDialogBuilder.SetTitle(GetTitle(Activity));
            mDialogBuilder.SetPositiveButton(VELSANIA.Core.Resources.Strings.Strings.PasswordInput_Btn_Ok, PositiveEventHandler);
            mDialogBuilder.SetNegativeButton(VELSANIA.Core.Resources.Strings.Strings.PasswordInput_Btn_Cancel, NegativeEventHandler);
            
            // Routes dialog cancellation to this fragment's OnCancel override so that OnCancelled
            // is raised; the button handlers do not pass through it.
            mDialogBuilder.SetOnCancelListener(this);

            mDialog = mDialogBuilder.Create();

            mDialog.Window.SetSoftInputMode(SoftInput.StateVisible);
            return mDialog;
        }

        public override void OnResume()
        {
            base.OnResume();

            //If the user cancels and turns their screen we want to make sure the dialog is dismissed if the password handler is null
            if (OnPasswordChanged == null)
                Dismiss();
        }

        /// <summary>
        /// Raises OnCancelled before letting the base class finish the cancel.
        /// </summary>
        public override void OnCancel(IDialogInterface dialog)
        {
            if (OnCancelled != null)
                OnCancelled();
            base.OnCancel(dialog);
        }
        #endregion

        /// <summary>
        /// Passes the field's text without validation, even when it is empty; Android closes the
        /// dialog after the click.
        /// </summary>
        private void PositiveEventHandler(object sender, DialogClickEventArgs e)
        {
            if (OnPasswordChanged != null)
            {
                OnPasswordChanged(Password);
            }
        }

        private void NegativeEventHandler(object sender, DialogClickEventArgs e)
        {
            if (OnPasswordCancelled != null)
            {
                OnPasswordCancelled();
            }
        }
    }
}
