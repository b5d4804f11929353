/*
 * Draws a divider drawable between consecutive visible RecyclerView children and reserves room for
 * it, in a vertical or horizontal list. Both draw loops stop one short of ChildCount, so the last
 * attached child gets no line. That child is the last one currently laid out, not necessarily the
 * adapter's last item. GetItemOffsets still reserves the gap after every item. The drawable comes
 * from the theme's listDivider attribute or from a given drawable resource, and SetOrientation
 * rejects any value but the two list constants.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using System;

namespace VELSANIA.UI.Common.Controls.RecycleView.Decoration
{
    public class DividerItemWithLastRowNoDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// One attribute, so GetDrawable(0) reads the theme's list divider.
        /// </summary>
        private static readonly int[] ATTRS = new[] { Android.Resource.Attribute.ListDivider };
        public static readonly int HORIZONTAL_LIST = 0;
        public static readonly int VERTICAL_LIST = 1;

        private Drawable mDivider;
        private int mOrientation;

        public DividerItemWithLastRowNoDecoration(Context context, int orientation)
        {
            var a = context.ObtainStyledAttributes(ATTRS);
            var d = a.GetDrawable(0);
            // The pooled TypedArray is recycled once the drawable has been read.
            a.Recycle();
            this.Initialize(orientation, d);
        }

        public DividerItemWithLastRowNoDecoration(Context context, int orientation, int drawableId)
        {
            var d = ContextCompat.GetDrawable(context, drawableId);
            this.Initialize(orientation, d);
        }

        private void Initialize(int orientation, Drawable drawable)
        {
            mDivider = drawable;
            SetOrientation(orientation);
        }

        public void SetOrientation(int orientation)
        {
            // Any value other than 0 or 1 throws, so mOrientation always ends up as one of the two
            // constants.
            if (orientation != HORIZONTAL_LIST && orientation != VERTICAL_LIST)
            {
                throw new ArgumentException("invalid orientation");
            }
            mOrientation = orientation;
        }

        public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDraw(c, parent, state);
            if (mOrientation == VERTICAL_LIST)
            {
                DrawVertical(c, parent);
            }
            else
            {
                DrawHorizontal(c, parent);
            }
        }

        public void DrawVertical(Canvas c, RecyclerView parent)
        {
            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;

            var childCount = parent.ChildCount;
            // With 5 attached children the loop runs for i = 0 to 3; with 0 or 1 child it draws
            // nothing.
            for (var i = 0; i < childCount-1; i++)
            {
                var child = parent.GetChildAt(i);
                var layoutParams = (ViewGroup.MarginLayoutParams)child.LayoutParameters;
                // For example, a child with Bottom 300, BottomMargin 4 and a 2px divider gets a
                // line from 304 to 306, spanning the padded width.
                var top = child.Bottom + layoutParams.BottomMargin;
                var bottom = top + mDivider.IntrinsicHeight;

                mDivider.SetBounds(left, top, right, bottom);
                mDivider.Draw(c);
            }
        }

        public void DrawHorizontal(Canvas c, RecyclerView parent)
        {
            var top = parent.PaddingTop;
            var bottom = parent.Height - parent.PaddingBottom;

            var childCount = parent.ChildCount;
            // Same one-short bound as the vertical case: the rightmost attached child gets no
            // line.
            for (var i = 0; i < childCount-1; i++)
            {
                var child = parent.GetChildAt(i);
                var layoutParams = (ViewGroup.MarginLayoutParams)child.LayoutParameters;
                var left = child.Right + layoutParams.RightMargin;
                var right = left + mDivider.IntrinsicWidth;

                mDivider.SetBounds(left, top, right, bottom);
                mDivider.Draw(c);
            }
        }

        /// <summary>
        /// Space is reserved after every item, including the last, so the undrawn final gap stays
        /// empty rather than collapsing.
        /// </summary>
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            if (mOrientation == VERTICAL_LIST)
            {
                outRect.Set(0, 0, 0, mDivider.IntrinsicHeight);
            }
            else
            {
                outRect.Set(0, 0, mDivider.IntrinsicWidth, 0);
            }
        }
    }
}
