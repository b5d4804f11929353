/*
 * Measures an expandable list to its full content height instead of its scroll viewport. The first
 * group row stands in for the height of every group row. In each expanded group, the first child
 * row stands in for the height of all of that group's children. Each row also adds a one-dp
 * separator, converted to pixels.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls
{
    public class NestedExpandableListView : ExpandableListView
    {
        private Context mContext;
        /// <summary>
        /// The separator height is in dp; it is converted to pixels on every measure pass through
        /// DpToPx.
        /// </summary>
        private readonly int mSeparatorHeight = 1;

        public NestedExpandableListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            this.mContext = context;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The base pass runs first so that MeasuredWidth is set before it is reused below.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            var adapter = this.ExpandableListAdapter;
            // Without an adapter yet, there is no group to measure.
            int groupCount = adapter != null ? adapter.GroupCount : 0;

            // Measure group height.
            int groupHeight = 0;
            if (groupCount > 0)
            {
                // The group view is inflated with no recycled view and no parent, and Measure(0,
                // 0) asks for its unconstrained natural size. Only group 0 is sampled, so groups
                // of different heights are counted at group 0's height.
                var groupView = adapter.GetGroupView(0, false, null, null);
                groupView.Measure(0, 0);

                groupHeight = groupView.MeasuredHeight;
            }

            // Setup overall height.
            int overallHeight = groupCount * (groupHeight + this.DpToPx(mSeparatorHeight));

            // Measure child height in specific group.
            for (int groupPosition = 0; groupPosition < groupCount; groupPosition++)
            {
                // Collapsed groups add nothing; only expanded groups contribute child rows.
                if (this.IsGroupExpanded(groupPosition))
                {
                    // Measure child height.
                    int childCount = adapter.GetChildrenCount(groupPosition);
                    if (childCount > 0)
                    {
                        // Child 0 of each expanded group is sampled and its height is multiplied
                        // by that group's child count. Four 40 px children at density 2.0 add 4 *
                        // (40 + 2) = 168 px.
                        var childView = adapter.GetChildView(groupPosition, 0, false, null, null);
                        childView.Measure(0, 0);
                        int childHeight = childView.MeasuredHeight;

                        // Setup expanded height.
                        overallHeight += childCount * (childHeight + this.DpToPx(mSeparatorHeight));
                    }
                }
            }

            // Only the height is replaced; the width from the base measure is kept.
            this.SetMeasuredDimension(this.MeasuredWidth, overallHeight);
        }

        private int DpToPx(int dp)
        {
            var density = this.mContext.Resources.DisplayMetrics.Density;

            // Adding 0.5 before truncating rounds to the nearest pixel. At a density of 1.5, 1 dp
            // gives (int)2.0 = 2; at 0.75 it gives (int)1.25 = 1.
            return (int)((dp * density) + 0.5f);
        }
    }
}
