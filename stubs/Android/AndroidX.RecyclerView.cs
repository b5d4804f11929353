// Stand-in for AndroidX RecyclerView: one item view per adapter position, created and bound through
// the adapter's OnCreateViewHolder/OnBindViewHolder on the next main-loop turn after a change (holders
// of the same view type are reused); nothing is scrolled or drawn, so decorations are not run.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        Adapter mAdapter;
        LayoutManager mLayout;
        bool mLayoutPending;
        readonly List<ViewHolder> mHolders = new List<ViewHolder>();
        readonly List<ItemDecoration> mDecorations = new List<ItemDecoration>();

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetAdapter(Adapter adapter)
        {
            mAdapter?.Owners.Remove(this);
            mAdapter = adapter;
            mAdapter?.Owners.Add(this);
            RemoveAllViews();
            mHolders.Clear();
            RequestItems();
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            mLayout = layout;
            if (layout != null)
                layout.Owner = this;
        }

        public LayoutManager GetLayoutManager() => mLayout;
        public void AddItemDecoration(ItemDecoration decor) => mDecorations.Add(decor);

        public ViewHolder FindContainingViewHolder(View view)
        {
            for (View v = view; v != null; v = v.Parent as View)
                if (v.Parent == this)
                    return mHolders.FirstOrDefault(h => h.ItemView == v);
            return null;
        }

        public int GetChildAdapterPosition(View child) => mHolders.FirstOrDefault(h => h.ItemView == child)?.BindingAdapterPosition ?? -1;

        /// <summary>
        /// Both scroll offsets are always 0 here, since nothing scrolls; AndroidX gets them from
        /// the layout manager.
        /// </summary>
        public int ComputeHorizontalScrollOffset() => 0;
        public int ComputeVerticalScrollOffset() => 0;
        /// <summary>
        /// Both offset methods do nothing here; in AndroidX they move every child by the given
        /// number of pixels.
        /// </summary>
        public void OffsetChildrenHorizontal(int dx) { }
        public void OffsetChildrenVertical(int dy) { }

        internal void RequestItems()
        {
            if (mLayoutPending)
                return;
            mLayoutPending = true;
            Looper.Post(() => { mLayoutPending = false; LayoutItems(); });
        }

        void LayoutItems()
        {
            var holders = new List<ViewHolder>();
            // Items are created and bound even when no layout manager is set; AndroidX lays out
            // nothing without one.
            for (int position = 0; mAdapter != null && position < mAdapter.ItemCount; position++)
            {
                int type = mAdapter.GetItemViewType(position);
                var holder = position < mHolders.Count && mHolders[position].ItemViewType == type ? mHolders[position] : null;
                if (holder == null)
                {
                    holder = mAdapter.OnCreateViewHolder(this, type);
                    holder.ItemViewType = type;
                }
                holder.BindingAdapterPosition = position;
                mAdapter.OnBindViewHolder(holder, position);
                holders.Add(holder);
            }
            foreach (var old in mHolders.Except(holders))
            {
                old.BindingAdapterPosition = -1;
                RemoveView(old.ItemView);
            }
            mHolders.Clear();
            mHolders.AddRange(holders);
            for (int i = 0; i < holders.Count; i++)
            {
                var view = holders[i].ItemView;
                if (IndexOfChild(view) == i)
                    continue;
                if (view.Parent == this)
                    RemoveView(view);
                AddView(view, i);
            }
        }

        internal override string DumpState => base.DumpState + " (" + ChildCount + " rows)";

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Owners = new List<RecyclerView>();

            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged() => Owners.ForEach(r => r.RequestItems());
            /// <summary>
            /// Rebinds every item here, while AndroidX rebinds only the item at position.
            /// </summary>
            public void NotifyItemChanged(int position) => NotifyDataSetChanged();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// A null itemView throws ArgumentNullException here, where AndroidX throws
            /// IllegalArgumentException.
            /// </summary>
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView)); }

            public View ItemView { get; }
            public int BindingAdapterPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Owner;
            public int ItemCount => Owner?.mAdapter?.ItemCount ?? 0;
        }

        public class State : Java.Lang.Object { }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0, Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        /// <summary>
        /// The context and reverseLayout are ignored here; in AndroidX, reverseLayout true lays the
        /// items out from the end.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }

        public int Orientation { get; set; }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        readonly SpanSizeLookup mLookup = new DefaultSpanSizeLookup();

        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }

        public int SpanCount { get; set; }
        public SpanSizeLookup GetSpanSizeLookup() => mLookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);

            public virtual int GetSpanIndex(int position, int spanCount)
            {
                int index = 0;
                for (int i = 0; i < position; i++)
                {
                    index += GetSpanSize(i);
                    if (index >= spanCount)
                        index = index == spanCount ? 0 : GetSpanSize(i);
                }
                return index + GetSpanSize(position) > spanCount ? 0 : index;
            }
        }

        public sealed class DefaultSpanSizeLookup : SpanSizeLookup
        {
            public override int GetSpanSize(int position) => 1;
        }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public StaggeredGridLayoutManager(int spanCount, int orientation) { SpanCount = spanCount; Orientation = orientation; }
        public int SpanCount { get; set; }
        public int Orientation { get; set; }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0, Vertical = 1;
        public DividerItemDecoration(Context context, int orientation) { }
    }
}

namespace AndroidX.RecyclerView.Widget.Helper
{
    // Drag and swipe support; the stand-in has no gestures, so it only holds its callback. Kept so
    // that the namespace a using line of the app names exists.
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public ItemTouchHelper(Java.Lang.Object callback) { }
    }
}
