/*
 * Extension methods on Context that ask the input method service to show or hide the soft keyboard
 * for a view. The hide call uses the view's window token, so the view must be attached to a
 * window. With NotAlways, a keyboard that was forced open stays open.
 */
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace VELSANIA.UI.Helpers
{
    /// <summary>Opens and closes the soft keyboard for a view; a null view is ignored.</summary>
    public static class SoftKeyboardExtensions
    {
        public static void ShowSoftKeyboard(this Context context, View view)
        {
            if (view != null)
            {
                var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                imm.ShowSoftInput(view, ShowFlags.Implicit);
            }
        }

        public static void HideSoftKeyboard(this Context context, View view)
        {
            if (view != null)
            {
                var imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }
    }
}
