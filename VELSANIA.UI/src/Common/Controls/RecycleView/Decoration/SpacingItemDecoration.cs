/*
 * Computes per-item offsets that put even spacing between RecyclerView items while the outer edges
 * of the list use their own left, top, right and bottom values. GetItemOffsets caches the layout
 * manager's orientation and span count on first use. It then reads the item's span size and span
 * index and passes them to SetSpacings. SetSpacings starts every side at half the spacing, so two
 * neighbours together make one full gap. It then swaps in an edge value wherever the Is*Edge tests
 * place the item on that edge. Orientation decides which axis uses span index and which uses item
 * position.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace VELSANIA.UI.Common.Controls.RecycleView.Decoration
{
    public class SpacingItemDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// Matches the layout managers' vertical orientation value; horizontal is 0.
        /// </summary>
        private const int VERTICAL = 1;
        public int FirstColumnLeftSpacing { get; set; }
        public int FirstRowTopSpacing { get; set; }
        public int LastColumnRightSpacing { get; set; }
        public int LastRowBottomSpacing { get; set; }

        private int mSpacing;
        /// <summary>
        /// Integer half, so an odd spacing loses a pixel: 9 gives 4 per side and neighbours sit 8
        /// apart.
        /// </summary>
        private int mHalfSpacing;

        /// <summary>
        /// -1 means not yet read. Orientation and span count are fetched once and cached, so later
        /// changes to the layout manager are not picked up.
        /// </summary>
        private int mOrientation = -1;
        private int mSpanCount = -1;

        public SpacingItemDecoration(int spacingPx, int firstColumnLeftSpacing, int firstRowTopSpacing, int lastColumnRightSpacing, int lastRowBottomSpacing)
        {
            this.mSpacing = spacingPx;
            this.mHalfSpacing = mSpacing / 2;
            this.FirstColumnLeftSpacing = firstColumnLeftSpacing;
            this.FirstRowTopSpacing = firstRowTopSpacing;
            this.LastColumnRightSpacing = lastColumnRightSpacing;
            this.LastRowBottomSpacing = lastRowBottomSpacing;
        }
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            if (this.mOrientation == -1)
                this.mOrientation = this.GetOrientation(parent);

            if (this.mSpanCount == -1)
                this.mSpanCount = this.GetTotalSpan(parent);

            // The adapter item count via the layout manager, not the number of attached children,
            // so edge tests work on whole-list positions.
            int childCount = parent.GetLayoutManager().ItemCount;
            int childIndex = parent.GetChildAdapterPosition(view);
            int itemSpanSize = this.GetItemSpanSize(parent, childIndex);
            int spanIndex = this.GetItemSpanIndex(parent, childIndex);

            /* INVALID SPAN */
            if (mSpanCount < 1) return;

            // Reached only with a positive span count. An unknown layout manager makes
            // GetTotalSpan return -1, and the early return leaves whatever offsets the base call
            // set.
            this.SetSpacings(outRect, parent, childCount, childIndex, itemSpanSize, spanIndex);
        }

        /// <summary>
        /// Example: spacing 16, 3 columns, vertical, edge values 24. A middle-column item gets left
        /// 8 and right 8. A first-column item gets left 24 and right 8, and a last-column item gets
        /// left 8 and right 24.
        /// </summary>
        protected void SetSpacings(Rect outRect, RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            outRect.Top = mHalfSpacing;
            outRect.Bottom = mHalfSpacing;
            outRect.Left = mHalfSpacing;
            outRect.Right = mHalfSpacing;

            if (this.IsTopEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Top = this.FirstRowTopSpacing;
            }
            if (this.IsLeftEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Left = this.FirstColumnLeftSpacing;
            }
            if (this.IsRightEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Right = this.LastColumnRightSpacing;
            }
            if (this.IsBottomEdge(parent, childCount, childIndex, itemSpanSize, spanIndex))
            {
                outRect.Bottom = this.LastRowBottomSpacing;
            }
        }

        /// <summary>
        /// GridLayoutManager derives from LinearLayoutManager, so the grid test must come before
        /// the linear one, or grids would report a single span.
        /// </summary>
        protected int GetTotalSpan(RecyclerView parent)
        {
            var mgr = parent.GetLayoutManager();
            if (mgr is GridLayoutManager)
            {
                return ((GridLayoutManager)mgr).SpanCount;
            }
            else if (mgr is StaggeredGridLayoutManager)
            {
                return ((StaggeredGridLayoutManager)mgr).SpanCount;
            }
            else if (mgr is LinearLayoutManager)
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Grids ask their SpanSizeLookup; staggered and linear items always count as one span.
        /// </summary>
        protected int GetItemSpanSize(RecyclerView parent, int childIndex)
        {
            var mgr = parent.GetLayoutManager();
            if (mgr is GridLayoutManager)
            {
                GridLayoutManager gridLayoutManager = (GridLayoutManager)mgr;
                return gridLayoutManager.GetSpanSizeLookup().GetSpanSize(childIndex);
            }
            else if (mgr is StaggeredGridLayoutManager)
            {
                return 1;
            }
            else if (mgr is LinearLayoutManager)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// For staggered grids the index is estimated from position alone, assuming items fill
        /// spans in order: position 7 with 3 spans gives 1.
        /// </summary>
        protected int GetItemSpanIndex(RecyclerView parent, int childIndex)
        {
            var mgr = parent.GetLayoutManager();
            if (mgr is GridLayoutManager)
            {
                return ((GridLayoutManager)mgr).GetSpanSizeLookup().GetSpanIndex(childIndex, mSpanCount);
            }
            else if (mgr is StaggeredGridLayoutManager)
            {
                return childIndex % mSpanCount;
            }
            else if (mgr is LinearLayoutManager)
            {
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Layout managers of any other kind are treated as vertical.
        /// </summary>
        protected int GetOrientation(RecyclerView parent)
        {
            var mgr = parent.GetLayoutManager();
            if (mgr is LinearLayoutManager)
            {
                return ((LinearLayoutManager)mgr).Orientation;
            }
            else if (mgr is GridLayoutManager)
            {
                return ((GridLayoutManager)mgr).Orientation;
            }
            else if (mgr is StaggeredGridLayoutManager)
            {
                return ((StaggeredGridLayoutManager)mgr).Orientation;
            }
            return VERTICAL;
        }

        /// <summary>
        /// Vertical: the first column is span index 0. Horizontal: the left edge is the first
        /// column of items, found by the cumulative-span test on the leading positions.
        /// </summary>
        protected bool IsLeftEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (this.mOrientation == VERTICAL)
            {
                return spanIndex == 0;
            }
            // Horizontal
            else
            {
                // First if any one of the first items
                // Second is the item edge valid?
                return childIndex == 0 || this.IsFirstItemEdgeValid(childIndex < mSpanCount, parent, childIndex);
            }
        }
        /// <summary>
        /// Vertical: the item's span ends at the last span, e.g. 3 spans, index 1 and size 2 gives
        /// 3, so it is the right edge.
        /// </summary>
        protected bool IsRightEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (this.mOrientation == VERTICAL)
            {
                return (spanIndex + itemSpanSize) == mSpanCount;
            }
            // Horizontal
            else
            {
                // First if any one of the last items
                // Second is the item edge valid?
                return this.IsLastItemEdgeValid(childIndex >= childCount - mSpanCount, parent, childCount, childIndex, spanIndex);
            }
        }
        /// <summary>
        /// Vertical top row: position 0, or a leading item whose spans together with those before
        /// it still fit in one row.
        /// </summary>
        protected bool IsTopEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (this.mOrientation == VERTICAL)
            {
                return childIndex == 0 || this.IsFirstItemEdgeValid(childIndex < mSpanCount, parent, childIndex);
            }
            // Horizontal
            else
            {
                return spanIndex == 0;
            }
        }
        /// <summary>
        /// Vertical bottom row uses the trailing-items test; horizontal bottom uses the last-span
        /// test.
        /// </summary>
        protected bool IsBottomEdge(RecyclerView parent, int childCount, int childIndex, int itemSpanSize, int spanIndex)
        {
            if (this.mOrientation == VERTICAL)
            {
                // First if any one of the last items
                // Second is the item edge valid?
                return this.IsLastItemEdgeValid(childIndex >= childCount - mSpanCount, parent, childCount, childIndex, spanIndex);
            }
            // Horizontal
            else
            {
                return (spanIndex + itemSpanSize) == mSpanCount;
            }
        }

        /// <summary>
        /// Sums span sizes from this item back to position 0. Example with 3 spans and sizes 1, 1,
        /// 2: item 2 totals 4, which is more than 3, so it falls in the second row and is not a
        /// first-row item.
        /// </summary>
        protected bool IsFirstItemEdgeValid(bool isOneOfFirstItems, RecyclerView parent, int childIndex)
        {
            int totalSpanArea = 0;
            if (isOneOfFirstItems)
            {
                for (int i = childIndex; i >= 0; i--)
                {
                    totalSpanArea += this.GetItemSpanSize(parent, i);
                }
            }
            return isOneOfFirstItems && totalSpanArea <= mSpanCount;
        }

        /// <summary>
        /// Sums span sizes from this item to the end; they must fit in the spans left from its
        /// index. Example: 10 single-span items in 3 spans. Item 9 at index 0 has remaining 1,
        /// which is at most 3, so it is on the edge. Item 7 at index 1 has remaining 3, which is
        /// more than 2, so it is not.
        /// </summary>
        protected bool IsLastItemEdgeValid(bool isOneOfLastItems, RecyclerView parent, int childCount, int childIndex, int spanIndex)
        {
            int totalSpanRemaining = 0;
            if (isOneOfLastItems)
            {
                for (int i = childIndex; i < childCount; i++)
                {
                    totalSpanRemaining += this.GetItemSpanSize(parent, i);
                }
            }
            return isOneOfLastItems && totalSpanRemaining <= mSpanCount - spanIndex;
        }
    }
}
