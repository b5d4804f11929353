/*
 * Draws a divider drawable after each visible RecyclerView child and reserves room for it, as one
 * line per item in a vertical or horizontal list. In vertical mode, children whose view type is
 * ListViewType.Header get no drawn line. GetItemOffsets still reserves the gap under every item,
 * so headers keep an empty strip as tall as the divider. The drawable comes either from the
 * theme's listDivider attribute or from a drawable resource id. The orientation is checked when
 * the decoration is built and can be changed later through SetOrientation.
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
    public class DividerItemHeaderNoDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// Single-entry attribute array, so index 0 of the styled attributes is the theme's list
        /// divider drawable.
        /// </summary>
        private static readonly int[] ATTRS = new[] { Android.Resource.Attribute.ListDivider };
        public static readonly int HORIZONTAL_LIST = 0;
        public static readonly int VERTICAL_LIST = 1;

        private Drawable mDivider;
        private int mOrientation;
        public DividerItemHeaderNoDecoration(Context context, int orientation)
        {
            var a = context.ObtainStyledAttributes(ATTRS);
            var d = a.GetDrawable(0);
            // The TypedArray is a pooled framework object, so it is recycled right after the
            // drawable is read.
            a.Recycle();
            this.Initialize(orientation, d);
        }

        public DividerItemHeaderNoDecoration(Context context, int orientation, int drawableId)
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
            // Only 0 and 1 are accepted; anything else throws, so after construction mOrientation
            // always holds one of the two constants.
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

        /// <summary>
        /// Each line spans the parent's width inside its horizontal padding and starts just below
        /// the child's bottom margin. For example, a child with Bottom 200, BottomMargin 8 and a
        /// 2px divider gets top 208 and bottom 210.
        /// </summary>
        public void DrawVertical(Canvas c, RecyclerView parent)
        {
            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;

            var childCount = parent.ChildCount;
            for (var i = 0; i < childCount; i++)
            {
                var child = parent.GetChildAt(i);
                var holder = parent.FindContainingViewHolder(child);
                // Header is the enum's first member, so any item whose adapter reports view type 0
                // is treated as a header and skipped.
                if (holder.ItemViewType != (int)ListViewType.Header)
                {
                    // RecyclerView children carry RecyclerView.LayoutParams, which derive from
                    // MarginLayoutParams, so this cast reads the child's margins.
                    var layoutParams = (ViewGroup.MarginLayoutParams)child.LayoutParameters;
                    var top = child.Bottom + layoutParams.BottomMargin;
                    var bottom = top + mDivider.IntrinsicHeight;

                    mDivider.SetBounds(left, top, right, bottom);
                    mDivider.Draw(c);
                }
            }
        }

        /// <summary>
        /// Horizontal mode draws a full-height line right of each child's right margin for every
        /// child, with no header check.
        /// </summary>
        public void DrawHorizontal(Canvas c, RecyclerView parent)
        {
            var top = parent.PaddingTop;
            var bottom = parent.Height - parent.PaddingBottom;

            var childCount = parent.ChildCount;
            for (var i = 0; i < childCount; i++)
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
        /// Reserves the divider's intrinsic size below each item (vertical) or to its right
        /// (horizontal), header or not, so the drawn line lands in that gap instead of over the
        /// next item.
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
