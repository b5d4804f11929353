using Android.Content;
using Android.Graphics;
using Android.Views;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    /// <summary>
    /// Laid over the remote screen: a circle where the user touched the image, shown while
    /// IsTouchRemote is set; its size follows the width of the displayed image.
    /// </summary>
    public class TouchFeedback : View
    {
        private readonly Paint mPaint;
        private Point mTouchPoint;
        private float mRadius;
        private bool mIsTouchRemote;

        public TouchFeedback(Context context) : base(context)
        {
            mPaint = new Paint();
            mPaint.SetStyle(Paint.Style.FillAndStroke);
            mPaint.Color = Color.Aqua;
        }

        /// <summary>
        /// False hides the circle.
        /// </summary>
        public bool IsTouchRemote
        {
            get { return mIsTouchRemote; }
            set
            {
                if (mIsTouchRemote != value)
                {
                    mIsTouchRemote = value;
                    Invalidate();
                }
            }
        }

        public void UpdateTouchFeedback(Point p, int imageWidth)
        {
            mTouchPoint = p;
            mRadius = imageWidth / 50f;
            mIsTouchRemote = true;
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (mIsTouchRemote && mTouchPoint != null)
            {
                canvas.DrawCircle(mTouchPoint.X, mTouchPoint.Y, mRadius, mPaint);
            }
        }
    }
}
