/*
 * Shows a permission dialog and reports which of its two buttons was pressed. NewInstance packs
 * the dialog type, the permission names and either resource ids or literal strings into Arguments;
 * OnCreate reads them back, taking saved state first, and OnCreateDialog inflates the layout and
 * sets up the buttons. Each OnResume refreshes the title, icon and description on the UI thread
 * and attaches the click handlers that OnPause removes. A click posts a Bundle to
 * ParentFragmentManager under the request key "result" and then dismisses the dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Permissions
{
    public class PermissionDialogFragment : BaseDialogFragment
    {
        /// <summary>
        /// Keys used both in Arguments and in the saved-state bundle, so OnCreate can read either
        /// one with the same names.
        /// </summary>
        public static readonly string PARAMS_TYPE = "Type";
        public static readonly string PARAMS_REQUIRED_PERMISSIONS = "RequiredPermissions";
        public static readonly string PARAMS_DESCRIPTION_TEXT_RES_ID = "DescriptionTextId";
        public static readonly string PARAMS_DESCRIPTION_TEXT = "DescriptionText";

        /// <summary>
        /// Read in OnCreateDialog, so it must be set before the dialog is created; the button
        /// descriptions become "&lt;id&gt;.ok" and "&lt;id&gt;.cancel".
        /// </summary>
        public string ContentDescriptionId { get; set; }

        public enum PermissionDialogType
        {
            Continue,
            Setting
        }

        /// <summary>
        /// Views found in OnCreateDialog; OnResume and OnPause use them, so they are only valid
        /// after the dialog has been built.
        /// </summary>
        private TextView mTitleTextView;
        private ImageView mImgTitle;
        private TextView mDescriptionTextView;
        private Button mButton1;
        private Button mButton2;

        // Dialog type use to check denied or not. Should show setting page or not.
        public PermissionDialogType Type { get; private set; }

        // Save required permission name.
        private int mDescriptionTextId;
        /// <summary>
        /// A literal description that, when not null, takes precedence over mDescriptionTextId in
        /// GetDescription.
        /// </summary>
        private string mDescriptionText;
        private string[] mRequiredPermissions;
        /// <summary>
        /// Returns the stored array itself, which is the same instance placed into the result
        /// Bundle.
        /// </summary>
        public string[] RequiredPermissions => mRequiredPermissions;

        protected void UpdateUiTitleText()
        {
            RunOnUiThread(() =>
            {
                // The posted action can run after the fragment has paused; it then does nothing,
                // and the next OnResume refreshes the text again.
                if (IsResumed)
                {
                    mTitleTextView.Text = GetTitle(Activity);
                }
            });
        }

        protected virtual void UpdateUiTitleImageResource()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // -1 marks "no icon", which hides the image view entirely rather than leaving
                    // it empty.
                    if (mTitleImageResource != -1)
                    {
                        mImgTitle.Visibility = ViewStates.Visible;
                        mImgTitle.SetImageResource(mTitleImageResource);
                    }
                    else
                    {
                        mImgTitle.Visibility = ViewStates.Gone;
                    }
                }
            });
        }

        protected virtual void UpdateUiDescriptionText()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mDescriptionTextView.Text = GetDescription(Activity);
                }
            });
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Save permission, dialog type.
            outState.PutInt(PARAMS_TYPE, (int)Type);
            outState.PutStringArray(PARAMS_REQUIRED_PERMISSIONS, mRequiredPermissions);
            outState.PutInt(PARAMS_DESCRIPTION_TEXT_RES_ID, mDescriptionTextId);
            outState.PutString(PARAMS_DESCRIPTION_TEXT, mDescriptionText);
        }

        public static PermissionDialogFragment NewInstance(PermissionDialogType type, string[] requiredPermissions, int descriptionTextId, int titleTextId, int positiveButtonTextId, int negativeButtonTextId)
        {
            PermissionDialogFragment fragment = new PermissionDialogFragment();
            Bundle arguments = new Bundle();
            // The enum is stored as its int value: Continue is 0 and Setting is 1.
            arguments.PutInt(PARAMS_TYPE, (int)type);
            arguments.PutStringArray(PARAMS_REQUIRED_PERMISSIONS, requiredPermissions);
            arguments.PutInt(PARAMS_TITLE_RES_ID, titleTextId);
            arguments.PutInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, positiveButtonTextId);
            arguments.PutInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, negativeButtonTextId);
            arguments.PutInt(PARAMS_DESCRIPTION_TEXT_RES_ID, descriptionTextId);
            fragment.Arguments = arguments;
            return fragment;
        }

        /// <summary>
        /// Literal-text overload: the resource-id keys are left unset, so reading them back yields
        /// -1 (no id).
        /// </summary>
        public static PermissionDialogFragment NewInstance(PermissionDialogType type, string[] requiredPermissions, string descriptionText, string titleText, string positiveButtonText, string negativeButtonText)
        {
            PermissionDialogFragment fragment = new PermissionDialogFragment();
            Bundle arguments = new Bundle();
            arguments.PutInt(PARAMS_TYPE, (int) type);
            arguments.PutStringArray(PARAMS_REQUIRED_PERMISSIONS, requiredPermissions);
            arguments.PutString(PARAMS_TITLE, titleText);
            arguments.PutString(PARAMS_POSITIVE_BUTTON_TEXT, positiveButtonText);
            arguments.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, negativeButtonText);
            arguments.PutString(PARAMS_DESCRIPTION_TEXT, descriptionText);
            fragment.Arguments = arguments;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                // Saved state takes precedence over Arguments. GetInt without a default returns 0
                // when the key is missing, which casts to Continue.
                Type = (PermissionDialogType)savedInstanceState.GetInt(PARAMS_TYPE);
                mRequiredPermissions = savedInstanceState.GetStringArray(PARAMS_REQUIRED_PERMISSIONS);
                // The -1 default stands for "no resource id" and is what GetDescription checks.
                mDescriptionTextId = savedInstanceState.GetInt(PARAMS_DESCRIPTION_TEXT_RES_ID, -1);
                mDescriptionText = savedInstanceState.GetString(PARAMS_DESCRIPTION_TEXT);
            } else
            {
                Type = (PermissionDialogType)Arguments.GetInt(PARAMS_TYPE);
                mRequiredPermissions = Arguments.GetStringArray(PARAMS_REQUIRED_PERMISSIONS);
                mDescriptionTextId = Arguments.GetInt(PARAMS_DESCRIPTION_TEXT_RES_ID, -1);
                mDescriptionText = Arguments.GetString(PARAMS_DESCRIPTION_TEXT);
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            // Inflated with no parent, since the AlertDialog builder supplies the container
            // through SetView.
            View convertView = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.dialog_permission, null, false);
            mImgTitle = convertView.FindViewById<ImageView>(Resource.Id.dialog_permission_icon);
            mTitleTextView = convertView.FindViewById<TextView>(Resource.Id.dialog_permission_title);
            mDescriptionTextView = convertView.FindViewById<TextView>(Resource.Id.dialog_permission_txt_description);
            mButton1 = convertView.FindViewById<Button>(Resource.Id.dialog_permission_button1);
            mButton2 = convertView.FindViewById<Button>(Resource.Id.dialog_permission_button2);
            // Needs the buttons found above; it decides each button's text and visibility once,
            // when the dialog is built.
            InitializeValue();
            SetContentDescriptionId();
            builder.SetView(convertView);
            return builder.Create();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The text is refreshed on every resume, so values changed while the dialog was paused
            // are shown when it comes back.
            UpdateUiTitleText();
            UpdateUiTitleImageResource();
            UpdateUiDescriptionText();
            // Added here and removed in OnPause, so each resume holds exactly one subscription and
            // a click never fires twice.
            mButton1.Click += Button1_Click;
            mButton2.Click += Button2_Click;
        }

        public override void OnPause()
        {
            base.OnPause();
            mButton1.Click -= Button1_Click;
            mButton2.Click -= Button2_Click;
        }

        private void InitializeValue()
        {
            // A button is shown when either a literal text or a resource id was given; with
            // neither, it is hidden and takes no space.
            if (mPositiveButtonText != null || mPositiveButtonTextResId != -1)
            {
                mButton1.Text = GetPositiveText(Activity);
                mButton1.Visibility = ViewStates.Visible;
            } else
            {
                mButton1.Visibility = ViewStates.Gone;
            }

            if (mNegativeButtonText != null || mNegativeButtonTextResId != -1)
            {
                mButton2.Text = GetNegativeText(Activity);
                mButton2.Visibility = ViewStates.Visible;
            }
            else
            {
                mButton2.Visibility = ViewStates.Gone;
            }
        }

        public virtual string GetDescription(Context context)
        {
            if (mDescriptionText != null)
            {
                return mDescriptionText;
            }
            // Neither a literal text nor an id gives null, which leaves the description view
            // empty.
            if (mDescriptionTextId == -1)
            {
                return null;
            }
            return context.GetString(mDescriptionTextId);
        }

        public interface IPermissionDialogListener
        {
            /// <summary>
            /// The method names match the "action" strings that the click handlers put in the
            /// result Bundle.
            /// </summary>
            void PermissionDialogPositiveClick(int dialogType, string[] permissions);

            void PermissionDialogNegativeClick(int dialogType, string[] permissions);
        }

        private void ParentFragment_PositiveClick()
        {
            Bundle result = new Bundle();
            result.PutString("action", "PermissionDialogPositiveClick");
            result.PutInt("dialogType", (int)Type);
            result.PutStringArray("requiredPermissions", RequiredPermissions);
            // Any listener registered on the parent fragment manager for "result" receives action,
            // dialogType and requiredPermissions; a negative click sends the same keys with the
            // other action.
            ParentFragmentManager.SetFragmentResult("result", result);
        }

        private void ParentFragment_NegativeClick()
        {
            Bundle result = new Bundle();
            result.PutString("action", "PermissionDialogNegativeClick");
            result.PutInt("dialogType", (int)Type);
            result.PutStringArray("requiredPermissions", RequiredPermissions);
            ParentFragmentManager.SetFragmentResult("result", result);
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            ParentFragment_PositiveClick();
            // The result is posted before Dismiss, so it is already set when the dialog closes.
            Dismiss();
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            ParentFragment_NegativeClick();
            Dismiss();
        }

        private void SetContentDescriptionId()
        {
            // A null ContentDescriptionId interpolates as empty text, which gives ".ok" and
            // ".cancel".
            mButton1.ContentDescription = $"{ContentDescriptionId}.ok";
            mButton2.ContentDescription = $"{ContentDescriptionId}.cancel";
        }
    }
}
