/*
 * Builds toasts that use a custom layout with an optional left icon and a message coloured by a
 * ToastState. MakeText is the entry point. It calls CreateToast, which inflates the layout, keeps
 * the icon and text views and attaches the layout as the toast's view. MakeText then picks the
 * state colour and applies the icon, text and duration. The returned toast is not shown; the
 * caller must call Show.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;

namespace VELSANIA.UI.Common.Controls.Toasts
{
    [Preserve(AllMembers = true)]
    public class FBPToast : Toast
    {
        private ImageView mLeftIcon;
        private TextView mTextMsg;

        public FBPToast(Context context) : base(context)
        {
        }

        private static FBPToast CreateToast(Context context)
        {
            var toast = new FBPToast(context);

            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Inflated with no parent because the toast itself owns and displays this view.
            var v = inflater.Inflate(Resource.Layout.widget_toast, null);
            toast.mLeftIcon = v.FindViewById<ImageView>(Resource.Id.toast_left_icon);
            toast.mTextMsg = v.FindViewById<TextView>(Resource.Id.toast_text);

            // Before Lollipop, the layout gets the system toast frame as its background.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                v.SetBackgroundResource(Android.Resource.Drawable.ToastFrame);
            }

            toast.View = v;
            return toast;
        }

        public static FBPToast MakeText(Context context, string message, ToastState state, int icon, ToastLength duration)
        {
            var toast = CreateToast(context);

            int stateColorRes;
            switch (state)
            {
                case ToastState.Info:
                    stateColorRes = Resource.Color.toast_info;
                    break;
                case ToastState.Error:
                    stateColorRes = Resource.Color.toast_error;
                    break;
                case ToastState.Warning:
                    stateColorRes = Resource.Color.toast_warning;
                    break;
                // Success and any other value fall back to the success colour.
                default:
                    stateColorRes = Resource.Color.toast_success;
                    break;
            }

            toast.mTextMsg.SetTextColor(new Color(ContextCompat.GetColor(context, stateColorRes)));

            // An icon id of 0 means no icon, and the image view is set to Gone so it takes no
            // space. Otherwise the icon is tinted with the same state colour as the text.
            if (icon != 0)
            {
                toast.mLeftIcon.SetImageResource(icon);
                toast.mLeftIcon.SetColorFilter(new Color(ContextCompat.GetColor(context, stateColorRes)));
            }
            else
                toast.mLeftIcon.Visibility = ViewStates.Gone;

            toast.mTextMsg.Text = message;
            toast.Duration = duration;
            return toast;
        }
    }
}
