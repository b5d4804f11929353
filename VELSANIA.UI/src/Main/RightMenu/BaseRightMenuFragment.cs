/*
 * Builds the right side menu as one ListView fed by a list of IListItem sections, each a header
 * row (only when its header text is non-empty) followed by its rows. SectionAdapter maps a flat
 * list position to a section and a row by walking the sections in order, and forwards view
 * creation, view types and clicks to that section. RightMenuSection supplies the row handling the
 * sections share, and its subclasses pick the row layout and view type: plain rows, switch rows
 * that flip IsChecked on a click, and rows that show a mark for IsChecked. A subclass fills
 * ListItems from InitializeOptionsMenu, which runs after the adapter exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.Main.RightMenu
{
    /// <summary>The view types of the right menu's rows; a plugin's own view type enum keeps these values.</summary>
    public enum RightMenuViewType
    {
        /// <summary>
        /// The implicit values run from 0 to 3; sections return them, cast to int, as the adapter's
        /// view types.
        /// </summary>
        Header,
        MenuRow,
        MenuToggleRow,
        MenuLocationRow
    }

    /// <summary>
    /// The right menu: the sections of ListItems in one list, each a header and its rows.
    /// TViewType lists the view types of the rows.
    /// </summary>
    public abstract class BaseRightMenuFragment<TViewType> : BaseMenuFragment where TViewType : struct, Enum
    {
        /// <summary>
        /// Read directly by SectionAdapter; never null, since the setter replaces null with an
        /// empty list.
        /// </summary>
        private List<IListItem> mListItems = new List<IListItem>();
        private SectionAdapter mAdapter;

        public List<IListItem> ListItems
        {
            get { return mListItems; }
            set
            {
                // Assigning the list, even null, refreshes the adapter; changing the list in place
                // needs an explicit NotifyDataSetChanged call.
                mListItems = value ?? new List<IListItem>();
                NotifyDataSetChanged();
            }
        }

        protected abstract void InitializeOptionsMenu();

        public void NotifyDataSetChanged()
        {
            // Posted to the UI thread; before OnCreateView creates the adapter, the call does
            // nothing.
            RunOnUiThread(() => mAdapter?.NotifyDataSetChanged());
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.right_menu, container, false);
            var list = view.FindViewById<ListView>(Resource.Id.RightMenu_ListView);
            // The adapter is created before InitializeOptionsMenu, so a subclass that sets
            // ListItems there refreshes a live adapter.
            mAdapter = new SectionAdapter(this);
            list.Adapter = mAdapter;
            // Every click goes through the adapter, which decides between header and row and
            // checks IsRowEnabled.
            list.ItemClick += (sender, e) => mAdapter.OnClick(e.View, e.Position);
            InitializeOptionsMenu();
            return view;
        }

        /// <summary>Lays the sections out one after the other: a header row, then the section's rows.</summary>
        private class SectionAdapter : BaseAdapter
        {
            private readonly BaseRightMenuFragment<TViewType> mOwner;

            public SectionAdapter(BaseRightMenuFragment<TViewType> owner)
            {
                mOwner = owner;
            }

            /// <summary>The section, and the row in it (-1 for the header), at a position.</summary>
            private (IListItem Item, int Section, int Row) At(int position)
            {
                var items = mOwner.mListItems;
                // Walks the sections in order, subtracting each section's header and rows from the
                // position. For example, with sections A (header, 2 rows) and B (no header, 3
                // rows), position 4 is not below 3 in A and becomes 1; in B it is below 3, giving
                // (B, 1, 1). Position 0 gives (A, 0, -1), which is A's header.
                for (int section = 0; section < items.Count; section++)
                {
                    var item = items[section];
                    int header = item.HasHeader ? 1 : 0;
                    if (position < header + item.ItemCount)
                    {
                        // Row is -1 only for a section's header; rows count from 0 after it.
                        return (item, section, position - header);
                    }
                    position -= header + item.ItemCount;
                }
                // A position at or past the total of all sections' rows throws, and so does any
                // position when the list is empty.
                throw new ArgumentOutOfRangeException(nameof(position));
            }

            public override int Count
            {
                // Must agree with At: TotalRowCount is the header (if any) plus ItemCount, the
                // same amount At skips for each section.
                get { return mOwner.mListItems.Sum(i => i.TotalRowCount); }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                // No item object is exposed; callers work through GetView and OnClick instead.
                return null;
            }

            public override long GetItemId(int position)
            {
                // The id is just the position.
                return position;
            }

            public override int GetItemViewType(int position)
            {
                var at = At(position);
                // The section decides the number; RightMenuSection returns a RightMenuViewType
                // value.
                return at.Row < 0 ? at.Item.GetHeaderViewType() : at.Item.GetItemViewType(at.Row);
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var at = At(position);
                // convertView is passed on so the section can reuse a recycled view instead of
                // inflating a new one.
                return at.Row < 0
                    ? at.Item.GetHeaderView(parent.Context, position, at.Section, at.Row, convertView, parent)
                    : at.Item.GetItemView(parent.Context, position, at.Section, at.Row, convertView, parent);
            }

            public void OnClick(View view, int position)
            {
                var at = At(position);
                // Header clicks always reach OnHeaderClick; only row clicks are gated by
                // IsRowEnabled.
                if (at.Row < 0)
                {
                    at.Item.OnHeaderClick(view, position, at.Section);
                }
                else if (at.Item.IsRowEnabled(position, at.Section, at.Row))
                {
                    at.Item.OnRowClick(view, position, at.Section, at.Row);
                }
            }
        }
    }

    /// <summary>
    /// One row's data: an icon resource, a text, and a Value of type T that the menu's owner reads
    /// back from click events.
    /// </summary>
    public class RightMenuRowInfo<T>
    {
        public RightMenuRowInfo()
        {
        }

        public RightMenuRowInfo(int leftIconResId, string text)
        {
            LeftIconResId = leftIconResId;
            Text = text;
        }

        public int LeftIconResId { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// No view here shows it; it carries the owner's payload for the row.
        /// </summary>
        public T Value { get; set; }
    }

    public class RightMenuRowToggleInfo<T> : RightMenuRowInfo<T>
    {
        public RightMenuRowToggleInfo()
        {
        }

        public RightMenuRowToggleInfo(int leftIconResId, string text, bool isChecked = false) : base(leftIconResId, text)
        {
            IsChecked = isChecked;
        }

        /// <summary>
        /// Defaults to false; the toggle and location sections read it when drawing a row.
        /// </summary>
        public bool IsChecked { get; set; }
    }

    public class RowCheckedChangedEventArgs<T> : EventArgs
    {
        public RowCheckedChangedEventArgs(RightMenuRowToggleInfo<T> data)
        {
            Data = data;
        }

        public RightMenuRowToggleInfo<T> Data { get; private set; }
    }

    /// <summary>A section of the right menu: a header and rows of TRow, each shown from a layout.</summary>
    public abstract class RightMenuSection<T, TRow> : IListItem where TRow : RightMenuRowInfo<T>
    {
        /// <summary>
        /// Raised from OnRowClick with the clicked row and its flat list position.
        /// </summary>
        public event EventHandler<ListItemRowClickEventArgs<TRow>> RowClicked;

        public string Header { get; set; }

        public List<TRow> Items { get; set; } = new List<TRow>();

        /// <summary>
        /// The explicit IListItem property returns the current Items list itself, so both names see
        /// the same rows.
        /// </summary>
        IList IListItem.Items
        {
            get { return Items; }
        }

        public bool HasHeader
        {
            // A null or empty Header means the section has no header row at all, and At skips no
            // header for it.
            get { return !string.IsNullOrEmpty(Header); }
        }

        public int ItemCount
        {
            get { return Items.Count; }
        }

        public int TotalRowCount
        {
            get { return ItemCount + (HasHeader ? 1 : 0); }
        }

        /// <summary>
        /// Applies to every row unless a subclass overrides IsRowEnabled.
        /// </summary>
        public bool IsAllRowEnabled { get; set; } = true;

        public bool IsHeaderEnabled { get; set; }

        public virtual int GetHeaderViewType()
        {
            return (int)RightMenuViewType.Header;
        }

        public virtual int GetItemViewType(int rowIndex)
        {
            return (int)RightMenuViewType.MenuRow;
        }

        public virtual bool IsRowEnabled(int position, int sectionIndex, int rowIndex)
        {
            return IsAllRowEnabled;
        }

        public View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            // Reuses convertView when one is given and inflates the header layout otherwise.
            var view = convertView ?? LayoutInflater.From(context).Inflate(Resource.Layout.right_menu_header_row, parent, false);
            view.FindViewById<TextView>(Resource.Id.RightMenu_MultipleList_Header).Text = Header;
            return view;
        }

        /// <summary>
        /// The layout that the base GetItemView inflates for rows; it must contain
        /// right_menu_row_text and may contain right_menu_row_left_icon.
        /// </summary>
        protected abstract int RowLayout { get; }

        public virtual View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            var row = Items[rowIndex];
            var view = convertView ?? LayoutInflater.From(context).Inflate(RowLayout, parent, false);
            // The icon is set only if the layout has one, since FindViewById returns null
            // otherwise.
            view.FindViewById<ImageView>(Resource.Id.right_menu_row_left_icon)?.SetImageResource(row.LeftIconResId);
            view.FindViewById<TextView>(Resource.Id.right_menu_row_text).Text = row.Text;
            return view;
        }

        /// <summary>
        /// Header clicks do nothing here.
        /// </summary>
        public void OnHeaderClick(View sender, int position, int sectionIndex)
        {
        }

        public virtual void OnRowClick(View sender, int position, int sectionIndex, int rowIndex)
        {
            // Items is indexed directly, so rowIndex must lie within the current Items.
            RowClicked?.Invoke(this, new ListItemRowClickEventArgs<TRow>(Items[rowIndex], position));
        }
    }

    /// <summary>Rows with an icon and a text.</summary>
    public class RightMenuItem<T> : RightMenuSection<T, RightMenuRowInfo<T>>
    {
        protected override int RowLayout
        {
            get { return Resource.Layout.right_menu_list_row; }
        }
    }

    /// <summary>Rows with a switch; a click turns it over and raises RowCheckedChanged.</summary>
    public class RightMenuToggleItem<T> : RightMenuSection<T, RightMenuRowToggleInfo<T>>
    {
        /// <summary>
        /// Raised after IsChecked has already been flipped, so Data holds the new state.
        /// </summary>
        public event EventHandler<RowCheckedChangedEventArgs<T>> RowCheckedChanged;

        protected override int RowLayout
        {
            get { return Resource.Layout.right_menu_toggle_list_row; }
        }

        public override int GetItemViewType(int rowIndex)
        {
            return (int)RightMenuViewType.MenuToggleRow;
        }

        public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            var view = base.GetItemView(context, position, sectionIndex, rowIndex, convertView, parent);
            // The switch is set from the row's IsChecked on every bind, so a recycled view never
            // keeps another row's state.
            view.FindViewById<CompoundButton>(Resource.Id.right_menu_row_compoundview1).Checked = Items[rowIndex].IsChecked;
            return view;
        }

        public override void OnRowClick(View sender, int position, int sectionIndex, int rowIndex)
        {
            var row = Items[rowIndex];
            // The model is flipped first, then the visible switch is toggled to match without a
            // rebind; if sender is null, only the model changes.
            row.IsChecked = !row.IsChecked;
            sender?.FindViewById<CompoundButton>(Resource.Id.right_menu_row_compoundview1)?.Toggle();
            RowCheckedChanged?.Invoke(this, new RowCheckedChangedEventArgs<T>(row));
            // RowClicked comes after RowCheckedChanged, so listeners of both events see the new
            // IsChecked.
            base.OnRowClick(sender, position, sectionIndex, rowIndex);
        }
    }

    /// <summary>Rows of which one is marked (IsChecked), such as the locations to jump to.</summary>
    public class RightMenuToggleItem2<T> : RightMenuSection<T, RightMenuRowToggleInfo<T>>
    {
        protected override int RowLayout
        {
            get { return Resource.Layout.right_menu_locations_list_row; }
        }

        /// <summary>
        /// Returns the row object itself, so changing its IsChecked changes what the next bind
        /// draws.
        /// </summary>
        public RightMenuRowToggleInfo<T> GetItem(int rowIndex)
        {
            return Items[rowIndex];
        }

        public override int GetItemViewType(int rowIndex)
        {
            return (int)RightMenuViewType.MenuLocationRow;
        }

        public override View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent)
        {
            var row = Items[rowIndex];
            // Does not call the base GetItemView, because this layout uses its own text and image
            // ids.
            var view = convertView ?? LayoutInflater.From(context).Inflate(RowLayout, parent, false);
            view.FindViewById<TextView>(Resource.Id.RightMenuListRow_Txt_Location).Text = row.Text;
            // Invisible rather than Gone keeps the mark's space, so a row takes the same room
            // whether it is marked or not.
            view.FindViewById<ImageView>(Resource.Id.RightMenuListRow_Img_Location).Visibility = row.IsChecked ? ViewStates.Visible : ViewStates.Invisible;
            return view;
        }
    }
}
