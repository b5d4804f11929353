// Stand-in for Mono.Android's Android.Views: views are plain objects in a tree (ids, visibility,
// enabled/clickable/focus state, click and focus events); nothing is measured or drawn on screen.
// LayoutInflater builds view trees from the app's layout/<name>.xml files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Top = 48, Bottom = 80, Center = 17, Start = 8388611, End = 8388613 }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        // The one focused view; the stand-in shows one window's input at a time.
        internal static View Focused;
        static readonly Android.OS.Binder sWindowToken = new Android.OS.Binder();

        EventHandler mClick;
        IOnTouchListener mTouchListener;

        public View(Context context)
        {
            Context = context;
            Clickable = ClickableByDefault;
            Focusable = FocusableByDefault;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs == null)
                return;
            int id = attrs.ResourceId("id");
            if (id != 0)
                Id = id;
            var visibility = attrs.Attr("visibility");
            Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            Enabled = attrs.Bool("enabled", true);
            Clickable = attrs.Bool("clickable", Clickable);
            // Only focusableInTouchMode sets Focusable here, and the focusable attribute is not
            // read at all, whereas Android reads each attribute into its own flag.
            Focusable = attrs.Bool("focusableInTouchMode", Focusable);
            ContentDescription = attrs.Text("contentDescription");
            var gravity = attrs.Attr("layout_gravity") ?? string.Empty;
            LayoutGravity = gravity.Contains("start") || gravity.Contains("left") ? Gravity.Left : gravity.Contains("end") || gravity.Contains("right") ? Gravity.Right : 0;
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal virtual bool ClickableByDefault => false;
        internal virtual bool FocusableByDefault => false;

        public Context Context { get; }
        public Resources Resources => Context?.Resources ?? Resources.Shared;
        public int Id { get; set; } = NoId;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public string ContentDescription { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        internal int LayoutGravity { get; set; }
        internal int BackgroundResource { get; private set; }

        // Nothing is laid out: every view sits at 0,0 with no size.
        public int Left => 0;
        public int Top => 0;
        public int Right => 0;
        public int Bottom => 0;
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int PaddingLeft => 0;
        public int PaddingTop => 0;
        public int PaddingRight => 0;
        public int PaddingBottom => 0;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        /// <summary>
        /// The same token comes back whether or not the view is attached, unlike Android, where
        /// getWindowToken gives null for a view that is not in a window.
        /// </summary>
        public IBinder WindowToken => sWindowToken;
        public bool IsFocused => Focused == this;

        // Like Android's setOnClickListener, subscribing to Click makes the view clickable.
        public event EventHandler Click
        {
            add { mClick += value; Clickable = true; }
            remove { mClick -= value; }
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnTouchListener(IOnTouchListener listener) => mTouchListener = listener;

        public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public virtual bool PerformClick()
        {
            if (mClick == null)
                return false;
            mClick(this, EventArgs.Empty);
            return true;
        }

        public bool Post(Action action) { Looper.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.Post(action, delayMillis); return true; }

        public virtual bool RequestFocus()
        {
            if (!Focusable || Visibility != ViewStates.Visible)
                return false;
            SetFocus(this);
            return true;
        }

        public bool RequestFocusFromTouch() => RequestFocus();

        public virtual void ClearFocus()
        {
            if (Focused == this)
                SetFocus(null);
        }

        public View FindFocus() => Focused != null && Focused.IsInside(this) ? Focused : null;

        internal static void SetFocus(View view)
        {
            var old = Focused;
            if (old == view)
                return;
            Focused = view;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            view?.FocusChange?.Invoke(view, new FocusChangeEventArgs(true));
        }

        internal bool IsInside(View ancestor)
        {
            for (View v = this; v != null; v = v.Parent as View)
                if (v == ancestor)
                    return true;
            return false;
        }

        public void SetBackgroundResource(int resid) => BackgroundResource = resid;
        /// <summary>
        /// The color is dropped and only the stored background resource is cleared, unlike Android,
        /// which paints the view with that color.
        /// </summary>
        public void SetBackgroundColor(Color color) => BackgroundResource = 0;

        /// <summary>
        /// Does nothing here, whereas on Android this schedules a redraw of the view.
        /// </summary>
        public void Invalidate() { }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        /// <summary>
        /// Always records 0 by 0 and ignores both specs, unlike Android's default onMeasure, which
        /// sizes the view from the specs and its suggested minimum size.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(0, 0);
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        // Draws into the given (recording) canvas; only called by whoever wants to check a drawing.
        public virtual void Draw(Canvas canvas) => OnDraw(canvas);
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();

        // Called when the view leaves its window (removed from its parent).
        internal virtual void OnDetached() { }

        // Text and state shown for this view in the host's screen dump.
        internal virtual string DumpText => null;
        internal virtual string DumpState => Enabled ? string.Empty : " [disabled]";

        // A tap as Android routes it: touch listeners first, then the deepest clickable view, else
        // the list row that holds the view.
        internal static void Tap(View target)
        {
            for (View v = target; v != null; v = v.Parent as View)
            {
                if (v.mTouchListener != null && v.Enabled && v.mTouchListener.OnTouch(v, new MotionEvent(MotionEventActions.Down)))
                {
                    v.mTouchListener.OnTouch(v, new MotionEvent(MotionEventActions.Up));
                    return;
                }
                if (v.Clickable || v.Focusable)
                {
                    if (v.mTouchListener != null && v.Enabled && v.mTouchListener.OnTouch(v, new MotionEvent(MotionEventActions.Up)))
                        return;
                    if (v.Enabled)
                    {
                        v.RequestFocus();
                        if (v.Clickable)
                            v.PerformClick();
                    }
                    return;
                }
                if (v.Parent is AdapterView list)
                {
                    list.TapRow(v);
                    return;
                }
            }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    internal static class Gravity
    {
        internal const int Left = 3, Right = 5;
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> mChildren = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal IReadOnlyList<View> Children => mChildren;
        public int ChildCount => mChildren.Count;
        public View GetChildAt(int index) => index >= 0 && index < mChildren.Count ? mChildren[index] : null;
        public int IndexOfChild(View child) => mChildren.IndexOf(child);

        public void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            // Throws a .NET InvalidOperationException where Mono.Android raises
            // Java.Lang.IllegalStateException, so catch blocks written for the device will not see
            // it.
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end appends the child here, whereas Android throws
            // IndexOutOfBoundsException; only a negative index means append on both.
            if (index < 0 || index > mChildren.Count)
                mChildren.Add(child);
            else
                mChildren.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (mChildren.Remove(view))
                Detach(view);
        }

        public virtual void RemoveAllViews()
        {
            var children = mChildren.ToList();
            mChildren.Clear();
            children.ForEach(Detach);
        }

        void Detach(View child)
        {
            child.Parent = null;
            if (Focused != null && Focused.IsInside(child))
                SetFocus(null);
            child.OnDetached();
        }

        internal override void OnDetached() => mChildren.ForEach(c => c.OnDetached());

        public void SetClipChildren(bool clipChildren) { }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in mChildren)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public override bool RequestFocus()
        {
            if (Focusable)
                return base.RequestFocus();
            return Visibility == ViewStates.Visible && mChildren.Any(c => c.RequestFocus());
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            mChildren.ForEach(c => c.Draw(canvas));
        }

        internal virtual LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        internal virtual LayoutParams GenerateLayoutParams(int width, int height) => new MarginLayoutParams(width, height);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string message) : base(message) { }
    }

    // Builds views from layout/<name>.xml: element name = view class (short names from Android.Widget,
    // Android.Views, Android.Webkit; dotted names = any loaded type, case-insensitive, with a
    // (Context, IAttributeSet) constructor); unknown short names become a FrameLayout or a plain View.
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace Ns = AttributeSetExtensions.AndroidNs;
        static Dictionary<string, Type> sTypes;

        LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public static LayoutInflater FromContext(Context context) => From(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var path = ResourceIdManager.LayoutPath(resource);
            if (!System.IO.File.Exists(path))
                throw new InflateException("Layout file not found: " + path);
            var element = XDocument.Load(path).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root);
                return root;
            }
            var view = CreateView(element);
            if (root == null)
                return view;
            var lp = LayoutParamsFor(root, element);
            if (!attachToRoot)
            {
                view.LayoutParameters = lp;
                return view;
            }
            root.AddView(view, lp);
            return root;
        }

        View CreateView(XElement element)
        {
            var attrs = new XmlAttributeSet(element);
            string name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var type = FindViewType(name);
            View view;
            // An unknown class name becomes a placeholder view here, whereas Android fails the
            // inflation with an InflateException.
            if (type == null)
                view = element.HasElements ? new FrameLayout(Context, attrs) : new View(Context, attrs);
            else
            {
                try
                {
                    var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                    // Falls back to a (Context) constructor, which Android's inflater never does:
                    // there a view class without a (Context, IAttributeSet) constructor makes
                    // inflation fail.
                    view = (View)(ctor != null ? ctor.Invoke(new object[] { Context, attrs }) : Activator.CreateInstance(type, Context));
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            if (view is ViewGroup group)
                InflateChildren(element, group);
            view.FinishInflate();
            return view;
        }

        void InflateChildren(XElement parent, ViewGroup group)
        {
            foreach (var child in parent.Elements())
            {
                switch (child.Name.LocalName)
                {
                    // Ignored here, whereas Android gives the enclosing view initial focus.
                    case "requestFocus":
                        break;
                    case "include":
                        var layout = ((string)child.Attribute("layout") ?? string.Empty).Split('/').Last();
                        int count = group.ChildCount;
                        Inflate(ResourceIdManager.IdOf("layout", layout), group, true);
                        // Only the include tag's id is applied, and only when exactly one view was
                        // added; its layout_width, layout_height and margins are ignored, whereas
                        // Android uses them in place of the included root's layout parameters when
                        // width and height are both given.
                        int id = new XmlAttributeSet(child).ResourceId("id");
                        if (id != 0 && group.ChildCount == count + 1)
                            group.GetChildAt(count).Id = id;
                        break;
                    default:
                        var view = CreateView(child);
                        group.AddView(view, LayoutParamsFor(group, child));
                        break;
                }
            }
        }

        static ViewGroup.LayoutParams LayoutParamsFor(ViewGroup group, XElement element)
        {
            var lp = group.GenerateLayoutParams(Size((string)element.Attribute(Ns + "layout_width")), Size((string)element.Attribute(Ns + "layout_height")));
            if (lp is ViewGroup.MarginLayoutParams m)
            {
                int all = Dimension((string)element.Attribute(Ns + "layout_margin"));
                m.SetMargins(
                    Dimension((string)(element.Attribute(Ns + "layout_marginLeft") ?? element.Attribute(Ns + "layout_marginStart")), all),
                    Dimension((string)element.Attribute(Ns + "layout_marginTop"), all),
                    Dimension((string)(element.Attribute(Ns + "layout_marginRight") ?? element.Attribute(Ns + "layout_marginEnd")), all),
                    Dimension((string)element.Attribute(Ns + "layout_marginBottom"), all));
            }
            return lp;
        }

        static int Size(string value) =>
            value == "match_parent" || value == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : value == null || value == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : Dimension(value);

        // "16dp", "12sp", "3px" or @dimen/… as whole pixels (density 1).
        static int Dimension(string value, int defaultValue = 0)
        {
            value = ResourceIdManager.Resolve(value);
            if (value == null)
                return defaultValue;
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? (int)f : defaultValue;
        }

        static Type FindViewType(string name)
        {
            var assembly = typeof(View).Assembly;
            if (!name.Contains('.'))
                return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }
                    .Select(ns => assembly.GetType(ns + name)).FirstOrDefault(t => t != null && typeof(View).IsAssignableFrom(t));
            if (sTypes == null)
            {
                var types = new Dictionary<string, Type>();
                foreach (var a in AndroidHost.AppAssemblies().Append(assembly))
                {
                    Type[] all;
                    try { all = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in all.Where(t => typeof(View).IsAssignableFrom(t) && t.FullName != null))
                        types[t.FullName.ToLowerInvariant()] = t;
                }
                sTypes = types;
            }
            // Lookup of dotted names ignores case, unlike Android's class loading, where a name
            // that differs only in case is not found.
            return sTypes.TryGetValue(name.ToLowerInvariant(), out var type) ? type : null;
        }

        sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XAttribute[] mAttributes;
            public XmlAttributeSet(XElement element) { mAttributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }

            public int AttributeCount => mAttributes.Length;
            public string GetAttributeName(int index) => mAttributes[index].Name.LocalName;
            public string GetAttributeValue(int index) => mAttributes[index].Value;
            public string GetAttributeValue(string namespaceURI, string name) =>
                mAttributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName == (namespaceURI ?? string.Empty))?.Value;
        }
    }

    public enum Keycode { Unknown = 0, Back = 4, Enter = 66, Del = 67, Menu = 82, Search = 84 }

    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }

    public class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action, View target = null) { Action = action; Target = target; }
        public MotionEventActions Action { get; }
        internal View Target { get; }
        /// <summary>
        /// Coordinates are always 0, whereas Android reports where the touch happened.
        /// </summary>
        public float GetX() => 0f;
        public float GetY() => 0f;
    }

    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);
        void RemoveCallback(ISurfaceHolderCallback callback);
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    // A camera preview surface: it is created on the next loop turn after a callback is added and
    // destroyed when the view leaves its window.
    public class SurfaceView : View
    {
        readonly SurfaceHolder mHolder;

        public SurfaceView(Context context) : base(context) { mHolder = new SurfaceHolder(this); }
        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { mHolder = new SurfaceHolder(this); }

        public ISurfaceHolder Holder => mHolder;

        internal override void OnDetached() => mHolder.Destroy();

        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            readonly SurfaceView mView;
            readonly List<ISurfaceHolderCallback> mCallbacks = new List<ISurfaceHolderCallback>();
            bool mCreated;

            public SurfaceHolder(SurfaceView view) { mView = view; }

            public void AddCallback(ISurfaceHolderCallback callback)
            {
                mCallbacks.Add(callback);
                Looper.Post(() =>
                {
                    if (mView.Parent == null || !mCallbacks.Contains(callback))
                        return;
                    mCreated = true;
                    callback.SurfaceCreated(this);
                    // The surface always reports Rgb565 at 640 by 480 whatever the view's size,
                    // where Android reports the real surface format and size.
                    callback.SurfaceChanged(this, Format.Rgb565, 640, 480);
                });
            }

            public void RemoveCallback(ISurfaceHolderCallback callback) => mCallbacks.Remove(callback);

            public void Destroy()
            {
                if (!mCreated)
                    return;
                mCreated = false;
                mCallbacks.ToList().ForEach(c => c.SurfaceDestroyed(this));
            }
        }
    }

    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5, AdjustResize = 16, AdjustPan = 32 }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public SoftInput SoftInputMode { get; set; }

        public int CopyFrom(WindowManagerLayoutParams o)
        {
            Width = o.Width;
            Height = o.Height;
            SoftInputMode = o.SoftInputMode;
            // Always returns 0, whereas Android returns a bit mask of the fields the copy changed.
            return 0;
        }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public void SetSoftInputMode(SoftInput mode) => Attributes.SoftInputMode = mode;
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        internal static readonly WindowManager Instance = new WindowManager();
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var m = Resources.Shared.DisplayMetrics;
            outMetrics.WidthPixels = m.WidthPixels;
            outMetrics.HeightPixels = m.HeightPixels;
            outMetrics.Density = m.Density;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, ImeNull = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }

    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    // There is no on-screen keyboard; the calls only succeed.
    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
