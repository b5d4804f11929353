/*
 * Carries the dismissed dialog's interface to BaseDialogFragment's Dismissed handlers.
 */
using System;
using Android.Content;

namespace VELSANIA.Core.Resources
{
    /// <summary>A dialog went away.</summary>
    public class DialogDismissEventArgs : EventArgs
    {
        public DialogDismissEventArgs(IDialogInterface dialog)
        {
            Dialog = dialog;
        }

        public IDialogInterface Dialog { get; private set; }
    }
}
