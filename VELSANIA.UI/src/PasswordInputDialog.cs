/*
 * A password prompt dialog. OK or the keyboard's Done action raise PasswordEditCompleted with the
 * entered text and then dismiss the dialog, while Cancel only dismisses. The OK button is kept
 * disabled while the field is empty.
 */
using System;

using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Text;
using Android.Views.InputMethods;

using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI
{
	/// <summary>
	/// Password input dialog.
	/// </summary>
	public class PasswordInputDialog : DialogFragment
	{
		private EditText mInputPassword;

		private Button mButtonCancel;

		private Button mButtonOk;

		public event Action<object, string> PasswordEditCompleted;

		public PasswordInputDialog() : base()
		{
			// Calling SetStyle in the constructor applies the Normal style and the given theme
			// before the dialog is built.
			SetStyle((int)DialogFragmentStyle.Normal, 16974126);
		}
            		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup root, Bundle bundle)
        {
			View view = inflater.Inflate(Resource.Layout.password_input_view, root);
			mInputPassword = view.FindViewById<EditText>(Resource.Id.password_input_txt_password);
			mInputPassword.Hint = Strings.PasswordInput_Txt_Hint;

			mButtonCancel = view.FindViewById<Button>(Resource.Id.password_input_btn_cancel);
			mButtonCancel.Text = Strings.PasswordInput_Btn_Cancel;

			mButtonOk = view.FindViewById<Button>(Resource.Id.password_input_btn_ok);
			mButtonOk.Text = Strings.PasswordInput_Btn_Ok;

			// Copies the current window attributes and changes only the width to MatchParent, so
			// the dialog spans the screen width and its other settings are kept.
			var layout = new WindowManagerLayoutParams();
			layout.CopyFrom(Dialog.Window.Attributes);
			layout.Width = ViewGroup.LayoutParams.MatchParent;
			Dialog.Window.Attributes = layout;

			mInputPassword.RequestFocus();

			Dialog.SetTitle(Strings.PasswordInput_Title);
			// StateVisible asks for the soft keyboard to open when the window gains focus, next to
			// the focused password field.
			Dialog.Window.SetSoftInputMode(SoftInput.StateVisible);


			mInputPassword.EditorAction += HandleEditorAction;
			mInputPassword.TextChanged += HandleTextChanged;

			mButtonCancel.Click += HandleCancelClick;
			mButtonOk.Click += HandleOkClick;

			return view;
		}
          
		/// <summary>
		/// The OK state changes only when the text changes, so before the first edit the button
		/// keeps its state from the layout.
		/// </summary>
		private void HandleTextChanged(object sender, TextChangedEventArgs e)
		{
			if(e.Text.ToString().Length <= 0)
			{
				mButtonOk.Enabled = false;
			}
			else
			{
				mButtonOk.Enabled = true;
			}
		}
		
		private void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			// Only the Done action is consumed. Other IME actions are marked unhandled so the
			// platform's default handling still runs.
			if (e.ActionId == ImeAction.Done)
			{
				OnPasswordEditCompleted(mInputPassword.Text);
				this.Dismiss();
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}
  
		private void HandleCancelClick(object sender, System.EventArgs e)
		{
			this.Dismiss();
		}

		private void HandleOkClick(object sender, System.EventArgs e)
		{
			OnPasswordEditCompleted(mInputPassword.Text);
			this.Dismiss();
		}

		/// <summary>
		/// This property is usable only after OnCreateView has assigned the field; before that,
		/// reading or writing it throws.
		/// </summary>
		public string Password
		{
			get 
			{
				return mInputPassword.Text;
			}
			set
			{
				mInputPassword.Text = value;
			}
		}

		/// <summary>
		/// A handler receives the dialog as the sender and the raw text, which can be empty when
		/// the text arrives through the Done action.
		/// </summary>
		protected void OnPasswordEditCompleted(string inputText)
		{
			if (PasswordEditCompleted != null)
			{
				PasswordEditCompleted(this, inputText);
			}
		}

	}
}
