/*
 * Selects the colour used for the custom toast's text and icon.
 */
namespace VELSANIA.UI.Common.Controls.Toasts
{
    public enum ToastState
    {
        Info,
        Error,
        Warning,
        Success,
    }
}
