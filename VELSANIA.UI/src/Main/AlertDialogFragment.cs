/*
 * Builds an AppCompat alert dialog from texts kept in the fragment arguments. NewInstance stores
 * either strings or string resource ids, using its own keys for the message and neutral text and
 * the base class keys for the title and the positive and negative texts. The base class reads its
 * keys in OnCreate, before OnCreateDialog runs; the message and the neutral text are read here
 * through GetArgumentText. The button handlers and MyView are set on the instance only and are not
 * stored in the arguments.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace VELSANIA.UI.Main
{
    /// <summary>
    /// A message with up to three buttons; a button whose text is empty (or whose resource id is
    /// -1) is left out.
    /// </summary>
    public class AlertDialogFragment : BaseDialogFragment
    {
        /// <summary>
        /// Keys for the message and the neutral button; the keys for the title and the other two
        /// buttons come from the base class.
        /// </summary>
        private const string PARAMS_MESSAGE = "AlertDialog.Message";
        private const string PARAMS_MESSAGE_RES_ID = "AlertDialog.MessageResId";
        private const string PARAMS_NEUTRAL_BUTTON_TEXT = "AlertDialog.NeutralText";
        private const string PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID = "AlertDialog.NeutralTextResId";

        public EventHandler<DialogClickEventArgs> PositiveButtonEventHandler { get; set; }

        public EventHandler<DialogClickEventArgs> NegativeButtonEventHandler { get; set; }

        public EventHandler<DialogClickEventArgs> NeutralButtonEventHandler { get; set; }

        /// <summary>A view shown under the message.</summary>
        public View MyView { get; set; }

        public static AlertDialogFragment NewInstance(string message, string title, string positiveText, string negativeText, string neutralText)
        {
            var arguments = new Bundle();
            arguments.PutString(PARAMS_MESSAGE, message);
            arguments.PutString(PARAMS_TITLE, title);
            arguments.PutString(PARAMS_POSITIVE_BUTTON_TEXT, positiveText);
            arguments.PutString(PARAMS_NEGATIVE_BUTTON_TEXT, negativeText);
            arguments.PutString(PARAMS_NEUTRAL_BUTTON_TEXT, neutralText);
            return new AlertDialogFragment { Arguments = arguments };
        }

        /// <summary>
        /// Every text is given as a resource id; -1 for a text makes it fall back to no text.
        /// </summary>
        public static AlertDialogFragment NewInstance(int messageResId, int titleResId, int positiveTextResId, int negativeTextResId, int neutralTextResId)
        {
            var arguments = new Bundle();
            arguments.PutInt(PARAMS_MESSAGE_RES_ID, messageResId);
            arguments.PutInt(PARAMS_TITLE_RES_ID, titleResId);
            arguments.PutInt(PARAMS_POSITIVE_BUTTON_TEXT_RES_ID, positiveTextResId);
            arguments.PutInt(PARAMS_NEGATIVE_BUTTON_TEXT_RES_ID, negativeTextResId);
            arguments.PutInt(PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID, neutralTextResId);
            return new AlertDialogFragment { Arguments = arguments };
        }

        /// <summary>
        /// A non-empty text wins over a resource id. For example, text "Retry" returns "Retry"; a
        /// null text with id -1 returns null; a null text with a real id returns that resource
        /// string.
        /// </summary>
        private string GetArgumentText(string key, string resIdKey)
        {
            var text = Arguments.GetString(key);
            // GetInt falls back to -1 when the key is absent, so for dialogs made with the string
            // overload only the stored text counts.
            var resId = Arguments.GetInt(resIdKey, -1);
            // Activity resolves the id, so this works only while the fragment is attached, as it
            // is during OnCreateDialog.
            return !string.IsNullOrEmpty(text) || resId == -1 ? text : Activity.GetString(resId);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
            // GetTitle and the button text getters read fields that the base OnCreate filled from
            // the arguments.
            builder.SetTitle(GetTitle(Activity));
            builder.SetMessage(GetArgumentText(PARAMS_MESSAGE, PARAMS_MESSAGE_RES_ID));
            if (MyView != null)
            {
                // Shown under the message.
                builder.SetView(MyView);
            }
            // Each lambda reads its handler property when the button is clicked, so a handler set
            // after the dialog is built still runs.
            builder.SetPositiveButton(GetPositiveText(Activity), (sender, e) => PositiveButtonEventHandler?.Invoke(sender, e));
            builder.SetNegativeButton(GetNegativeText(Activity), (sender, e) => NegativeButtonEventHandler?.Invoke(sender, e));
            builder.SetNeutralButton(GetArgumentText(PARAMS_NEUTRAL_BUTTON_TEXT, PARAMS_NEUTRAL_BUTTON_TEXT_RES_ID), (sender, e) => NeutralButtonEventHandler?.Invoke(sender, e));
            return builder.Create();
        }
    }
}
