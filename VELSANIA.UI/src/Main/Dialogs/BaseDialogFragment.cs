/*
 * Keeps a dialog's title, positive and negative button texts and a title image id, each as a
 * string or a resource id, across fragment recreation. OnCreate reads them from the saved state,
 * or from the arguments when there is none, and OnSaveInstanceState writes every field back under
 * the same keys. GetTitle and the text getters turn each text and id pair into display text when
 * asked. Dismissed is raised after the base dismissal.
 */
using System;
using Android.Content;
using Android.OS;
using VELSANIA.Core.Resources;

namespace VELSANIA.Core.Resources.Dialogs
{
    /// <summary>
    /// A dialog with a title and up to two buttons, each given as text or as a string resource
    /// id (-1 for none); kept in the arguments so that it survives recreation.
    /// </summary>
    public class BaseDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Protected so that subclasses can store values in the arguments under these keys. The
        /// saved state uses the same keys, so one reader in OnCreate handles both sources.
        /// </summary>
        protected static readonly string PARAMS_TITLE = "BaseDialog.Title";
        protected static readonly string PARAMS_TITLE_RES_ID = "BaseDialog.TitleResId";
        protected static readonly string PARAMS_POSITIVE_BUTTON_TEXT = "BaseDialog.PositiveText";
        protected static readonly string PARAMS_POSITIVE_BUTTON_TEXT_RES_ID = "BaseDialog.PositiveTextResId";
        protected static readonly string PARAMS_NEGATIVE_BUTTON_TEXT = "BaseDialog.NegativeText";
        protected static readonly string PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID = "BaseDialog.NegativeTextResId";
        protected static readonly string PARAMS_TITLE_IMAGE_RESOURCE = "BaseDialog.TitleImage";

        protected string mTitle;
        /// <summary>
        /// -1 means no resource; these defaults hold when neither bundle is present.
        /// </summary>
        protected int mTitleResId = -1;
        protected string mPositiveButtonText;
        protected int mPositiveButtonTextResId = -1;
        protected string mNegativeButtonText;
        protected int mNegativeButtonTextResId = -1;
        protected int mTitleImageResource = -1;

        /// <summary>Raised when the dialog goes away, whichever way.</summary>
        public event EventHandler<DialogDismissEventArgs> Dismissed;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Once state has been saved, it is used and the arguments are ignored; when both are
            // null, the fields keep their defaults.
            var state = savedInstanceState ?? Arguments;
            if (state != null)
            {
                mTitle = state.GetString(PARAMS_TITLE);
                // Missing ids fall back to -1 and missing strings to null, which is the same as
                // not set.
                mTitleResId = state.GetInt(PARAMS_TITLE_RES_ID, -1);
                mPositiveButtonText = state.GetString(PARAMS_POSITIVE_BUTTON_TEXT);
                mPositiveButtonTextResId = state.GetInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, -1);
                mNegativeButtonText = state.GetString(PARAMS_NEGATIVE_BUTTON_TEXT);
                mNegativeButtonTextResId = state.GetInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, -1);
                mTitleImageResource = state.GetInt(PARAMS_TITLE_IMAGE_RESOURCE, -1);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Every field is saved, nulls and -1 included, so a recreated dialog resolves the same
            // texts.
            outState.PutString(PARAMS_TITLE, mTitle);
            outState.PutInt(PARAMS_TITLE_RES_ID, mTitleResId);
            outState.PutString(PARAMS_POSITIVE_BUTTON_TEXT, mPositiveButtonText);
            outState.PutInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, mPositiveButtonTextResId);
            outState.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, mNegativeButtonText);
            outState.PutInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, mNegativeButtonTextResId);
            outState.PutInt(PARAMS_TITLE_IMAGE_RESOURCE, mTitleImageResource);
        }

        /// <summary>
        /// A non-empty text wins, then a resource id, and otherwise the empty string. For example,
        /// "OK" returns "OK"; a null text with id -1 returns the empty string.
        /// </summary>
        private static string GetText(Context context, string text, int resId)
        {
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Only looks up the context when an id is set.
            return resId != -1 ? context.GetString(resId) : string.Empty;
        }

        public string GetTitle(Context context)
        {
            return GetText(context, mTitle, mTitleResId);
        }

        public string GetPositiveText(Context context)
        {
            return GetText(context, mPositiveButtonText, mPositiveButtonTextResId);
        }

        public string GetNegativeText(Context context)
        {
            return GetText(context, mNegativeButtonText, mNegativeButtonTextResId);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            // The base dismissal runs first; Dismissed is raised after it.
            base.OnDismiss(dialog);
            Dismissed?.Invoke(this, new DialogDismissEventArgs(dialog));
        }

        /// <summary>Runs the action on the main thread; nothing when the dialog is not attached.</summary>
        public void RunOnUiThread(Action action)
        {
            // When Activity is null, the action is dropped without running.
            Activity?.RunOnUiThread(action);
        }
    }
}
