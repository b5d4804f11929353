/*
 * Builds a yes/no exit confirmation dialog once, in the constructor. The caller's handler runs on
 * the positive button, and the negative button only dismisses the dialog. Show displays it, and
 * because the builder is kept, Show can be called again later.
 */
using System;
using Android.App;
using Android.Content;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Common.Controls
{
	/// <summary>
	/// Exit alert dialog.
	/// </summary>
	public class ExitAlertDialog
	{
		private AlertDialog.Builder mDialog;

		public ExitAlertDialog(Context context, EventHandler<DialogClickEventArgs> handler)
		{
			mDialog = new AlertDialog.Builder(context);

            mDialog.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            mDialog.SetTitle("BigFarmNet Layer");
			mDialog.SetMessage(Strings.App_Exit_Confirmation);
			mDialog.SetPositiveButton(Strings.App_Dialog_Yes, handler);
			// The negative button does no work beyond closing the dialog, so the caller is only
			// notified when the user confirms.
			mDialog.SetNegativeButton(Strings.App_Dialog_No, (sender, e) =>
            {
                var cancelDialog = sender as IDialogInterface;
                cancelDialog.Dismiss();
			});
		}

		/// <summary>
		/// Shows the dialog.
		/// </summary>
		public void Show()
		{
			mDialog.Show();
		}
	}
}
