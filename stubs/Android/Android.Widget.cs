// Stand-in for Mono.Android's Android.Widget views: plain objects in a tree, nothing is drawn.
// Text, checked and enabled state raise their events; list views build one row per adapter item
// through the adapter's own GetView on the next main-loop turn; toasts are recorded as shown text; a
// text color that was set is shown with the text.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }
    public enum LayoutRules { LeftOf, RightOf, Above, Below, AlignBaseline, AlignLeft, AlignTop, AlignRight, AlignBottom, AlignParentLeft, AlignParentTop, AlignParentRight, AlignParentBottom, CenterInParent, CenterHorizontal, CenterVertical }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = attrs.Attr("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public Orientation Orientation { get; set; }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> mRules = new Dictionary<LayoutRules, int>();
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) => mRules[verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => mRules[verb] = subject;
        }
    }

    public class TextView : View
    {
        string mText = string.Empty;
        IInputFilter[] mFilters = new IInputFilter[0];

        public TextView(Context context) : base(context) { }

        public GravityFlags Gravity { get; set; }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mText = attrs.Text("text") ?? string.Empty;
            Hint = attrs.Text("hint");
            var inputType = attrs.Attr("inputType") ?? string.Empty;
            if (inputType.Contains("Password") || attrs.Bool("password", false))
                InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            else if (inputType.StartsWith("number"))
                InputType = InputTypes.ClassNumber | (inputType.Contains("Decimal") ? InputTypes.NumberFlagDecimal : 0);
        }

        // Setting the text raises TextChanged every time, as Android's setText does.
        public string Text
        {
            get => mText;
            set
            {
                var text = value ?? string.Empty;
                // Only length filters are applied to text set here; Android's setText runs the
                // text through every filter given to SetFilters.
                foreach (var filter in mFilters.OfType<InputFilterLengthFilter>())
                    if (text.Length > filter.Max)
                        text = text.Substring(0, filter.Max);
                int before = mText.Length;
                mText = text;
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before, text.Length));
            }
        }

        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        internal int TextAppearance { get; set; }
        internal int[] CompoundDrawables { get; private set; } = new int[4];
        internal Color? TextColor { get; private set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetTextColor(Color color) => TextColor = color;
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) => CompoundDrawables = new[] { left, top, right, bottom };
        public void SetFilters(IInputFilter[] filters) => mFilters = filters ?? new IInputFilter[0];

        // The keyboard's action key (Done, Next, …) pressed in this view.
        internal bool OnEditorAction(ImeAction action)
        {
            var e = new EditorActionEventArgs(false, action, null);
            EditorAction?.Invoke(this, e);
            return e.Handled;
        }

        internal override string DumpText
        {
            get
            {
                if (mText.Length == 0)
                    return Hint == null ? string.Empty : "hint: " + Hint;
                return (InputType & InputTypes.TextVariationPassword) == InputTypes.TextVariationPassword ? new string('*', mText.Length) : mText;
            }
        }

        internal override string DumpState
        {
            get
            {
                int icon = CompoundDrawables.FirstOrDefault(d => d != 0);
                var color = TextColor.GetValueOrDefault();
                return base.DumpState + (icon == 0 ? string.Empty : " [icon " + ResourceIdManager.NameOf(icon) + "]")
                    + (TextColor == null ? string.Empty : $" [color #{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}]");
            }
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override bool ClickableByDefault => true;
        internal override bool FocusableByDefault => true;

        /// <summary>
        /// Both do nothing here; Android's EditText moves the cursor to index or selects all of its
        /// text.
        /// </summary>
        public void SetSelection(int index) { }
        public void SelectAll() { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override bool ClickableByDefault => true;
    }

    public abstract class CompoundButton : Button
    {
        bool mChecked;

        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { mChecked = attrs.Bool("checked", false); }

        public bool Checked
        {
            get => mChecked;
            set
            {
                if (mChecked == value)
                    return;
                mChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            base.PerformClick();
            return true;
        }

        internal override string DumpState => base.DumpState + (mChecked ? " [checked]" : " [unchecked]");

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    // A tapped radio button only ever becomes checked.
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public override void Toggle() { if (!Checked) Checked = true; }
    }

    public class ImageView : View
    {
        public enum ScaleType { Matrix, FitXy, FitStart, FitCenter, FitEnd, Center, CenterCrop, CenterInside }

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            int src = attrs.ResourceId("src");
            if (src != 0)
                SetImageResource(src);
        }

        public Drawable Drawable { get; private set; }
        public Matrix ImageMatrix { get; } = new Matrix();

        public void SetImageResource(int resId) => Drawable = new Drawable { ResourceId = resId };
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
        /// <summary>
        /// SetColorFilter and SetScaleType are ignored here, so neither shows in the dump; Android
        /// tints the image and scales it to fit the view.
        /// </summary>
        public void SetColorFilter(Color color) { }
        public void SetScaleType(ScaleType scaleType) { }

        internal override string DumpState
        {
            get
            {
                var image = Drawable is BitmapDrawable b ? "bitmap " + b.IntrinsicWidth + "x" + b.IntrinsicHeight
                    : Drawable == null ? null : ResourceIdManager.NameOf(Drawable.ResourceId);
                return base.DumpState + (image == null ? string.Empty : " [" + image + "]");
            }
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override bool ClickableByDefault => true;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Progress is stored as given, even below 0 or above Max, and SetProgress ignores animate;
        /// Android clamps progress to the range 0 to Max.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public void SetProgress(int progress, bool animate) => Progress = progress;
        internal override string DumpState => base.DumpState + " [" + Progress + "/" + Max + "]";
    }

    public class Toast : Java.Lang.Object
    {
        string mText;

        public Toast(Context context) { }

        public View View { get; set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { mText = text, Duration = duration };

        // Recorded for the host; a custom view shows the texts of its text views.
        public virtual void Show() => AndroidHost.ShowToast(mText ?? string.Join(" ", Texts(View)));

        static IEnumerable<string> Texts(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                yield break;
            if (view is TextView t && t.Text.Length > 0)
                yield return t.Text;
            if (view is ViewGroup g)
                foreach (var text in g.Children.SelectMany(Texts))
                    yield return text;
        }
    }

    public class CalendarView : FrameLayout
    {
        public CalendarView(Context context) : base(context) { }
        public CalendarView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool ShowWeekNumber { get; set; }
        public int FocusedMonthDateColor { get; set; }
    }

    public class DatePicker : FrameLayout
    {
        IOnDateChangedListener mListener;
        DateTime mDate = DateTime.Today;

        public DatePicker(Context context) : base(context) { CalendarView = new CalendarView(context); }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { CalendarView = new CalendarView(context); }

        public CalendarView CalendarView { get; }

        // monthOfYear counts from 0, as on Android.
        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            mDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            mListener = onDateChangedListener;
        }

        /// <summary>
        /// The listener is called on every UpdateDate here, even for the date already shown;
        /// Android calls it only when the date actually changes.
        /// </summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            mDate = new DateTime(year, month + 1, dayOfMonth);
            mListener?.OnDateChanged(this, year, month, dayOfMonth);
        }

        internal override string DumpText => mDate.ToString("yyyy-MM-dd");

        public interface IOnDateChangedListener
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Hour { get; set; }
        public int Minute { get; set; }
        public int CurrentHour { get => Hour; set => Hour = value; }
        public int CurrentMinute { get => Minute; set => Minute = value; }
        public bool Is24HourView { get; private set; }
        public void SetIs24HourView(bool is24HourView) => Is24HourView = is24HourView;

        internal override string DumpText => Hour.ToString("00") + ":" + Minute.ToString("00");
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        int GetItemViewType(int position);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        readonly List<DataSetObserver> mObservers = new List<DataSetObserver>();

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;

        public void RegisterDataSetObserver(DataSetObserver observer) => mObservers.Add(observer);
        public void UnregisterDataSetObserver(DataSetObserver observer) => mObservers.Remove(observer);
        public virtual void NotifyDataSetChanged() => mObservers.ToList().ForEach(o => o.OnChanged());
    }

    // Rows of a layout whose text view (textViewResourceId) shows each item's ToString().
    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly Context mContext;
        readonly int mResource, mTextViewResourceId;
        readonly IList<T> mObjects;

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            mContext = context; mResource = resource; mTextViewResourceId = textViewResourceId; mObjects = objects;
        }

        public override int Count => mObjects.Count;
        /// <summary>
        /// Gives null here; Android's ArrayAdapter gives the item at position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(mContext).Inflate(mResource, parent, false);
            view.FindViewById<TextView>(mTextViewResourceId).Text = mObjects[position]?.ToString();
            return view;
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }
        int GetChildrenCount(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
    }

    public abstract class AdapterView : ViewGroup
    {
        bool mLayoutPending;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>
        /// Nothing scrolls in this stub, so the first visible position is 0 and the last is that of
        /// the last row, since every item has a row.
        /// </summary>
        public virtual int FirstVisiblePosition => 0;
        public virtual int LastVisiblePosition => ChildCount - 1;
        public int SelectedItemPosition { get; private set; } = -1;
        public virtual void SetSelection(int position) => SelectedItemPosition = position;

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        // Rows are (re)built through the adapter on the next main-loop turn, like a layout pass.
        internal void RequestRows()
        {
            if (mLayoutPending)
                return;
            mLayoutPending = true;
            Android.OS.Looper.Post(() => { mLayoutPending = false; LayoutRows(); });
        }

        internal abstract void LayoutRows();

        internal virtual void TapRow(View row) => PerformItemClick(row, IndexOfChild(row), IndexOfChild(row));

        // Replaces the rows, keeping the views that are reused as they are.
        internal void SetRows(IList<View> rows)
        {
            foreach (var old in Children.Except(rows).ToList())
                RemoveView(old);
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].Parent == this)
                {
                    if (IndexOfChild(rows[i]) == i)
                        continue;
                    RemoveView(rows[i]);
                }
                AddView(rows[i], i);
            }
        }

        internal override string DumpState => base.DumpState + " (" + ChildCount + " rows)";

        internal sealed class Observer : DataSetObserver
        {
            readonly AdapterView mOwner;
            public Observer(AdapterView owner) { mOwner = owner; }
            public override void OnChanged() => mOwner.RequestRows();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public abstract T Adapter { get; set; }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IListAdapter mAdapter;
        readonly List<int> mRowTypes = new List<int>();
        internal readonly Observer RowsObserver;

        protected AbsListView(Context context) : base(context) { RowsObserver = new Observer(this); }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { RowsObserver = new Observer(this); }

        public override IListAdapter Adapter
        {
            get => mAdapter;
            set
            {
                mAdapter?.UnregisterDataSetObserver(RowsObserver);
                mAdapter = value;
                mAdapter?.RegisterDataSetObserver(RowsObserver);
                RemoveAllViews();
                mRowTypes.Clear();
                RequestRows();
            }
        }

        /// <summary>
        /// This stub never raises ScrollStateChanged, as its lists do not scroll; Android raises it
        /// when scrolling starts and stops.
        /// </summary>
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public ChoiceMode ChoiceMode { get; set; }
        public int CheckedItemPosition { get; private set; } = -1;
        /// <summary>
        /// Only one checked position is kept, whatever the ChoiceMode; Android's multiple choice
        /// modes keep a checked state for each item.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (value)
                CheckedItemPosition = position;
            else if (CheckedItemPosition == position)
                CheckedItemPosition = -1;
        }

        /// <summary>
        /// The y offset is ignored here.
        /// </summary>
        public void SetSelectionFromTop(int position, int y) => SetSelection(position);
        /// <summary>
        /// Gives -1 for every point here, as rows have no place on screen; Android gives the
        /// position of the item under the point.
        /// </summary>
        public int PointToPosition(int x, int y) => -1;

        internal override void LayoutRows()
        {
            var rows = new List<View>();
            var types = new List<int>();
            // A row is built for every item, and a child is passed back as convertView only when
            // the row at that index had the same view type; Android builds rows only for the items
            // on screen and recycles rows that scroll off.
            for (int i = 0; mAdapter != null && i < mAdapter.Count; i++)
            {
                int type = mAdapter.GetItemViewType(i);
                var convertView = i < mRowTypes.Count && mRowTypes[i] == type ? GetChildAt(i) : null;
                rows.Add(mAdapter.GetView(i, convertView, this));
                types.Add(type);
            }
            mRowTypes.Clear();
            mRowTypes.AddRange(types);
            SetRows(rows);
        }

        internal override void TapRow(View row)
        {
            int position = IndexOfChild(row);
            if (ChoiceMode != ChoiceMode.None)
                SetItemChecked(position, true);
            PerformItemClick(row, position, mAdapter?.GetItemId(position) ?? position);
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    // The list that the app's NestedExpandableListView derives from; no screen of the app gives it
    // groups, so it has neither an adapter nor an expanded group.
    public class ExpandableListView : ListView
    {
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IExpandableListAdapter ExpandableListAdapter => null;

        public bool IsGroupExpanded(int groupPosition) => false;
    }
}
