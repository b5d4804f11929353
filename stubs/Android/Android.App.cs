// Stand-in for Mono.Android's Android.App: Application, Activity and Service receive the lifecycle
// calls that AndroidHost makes in Android's order; dialogs are listed as open while shown;
// notifications are recorded so the host can list them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application sCurrent;

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        /// <summary>
        /// In this stub a new bare Application is made and kept when none has been set, whereas
        /// Xamarin's Application.Context returns the running app's context.
        /// </summary>
        public static Context Context => sCurrent ?? (sCurrent = new Application());
        internal static void SetCurrent(Application application) => sCurrent = application;

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
    }

    public class Activity : ContextWrapper
    {
        readonly FrameLayout mContent;

        public Activity() { mContent = new FrameLayout(this) { Id = Android.Resource.Id.Content }; }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : this() { }

        public Intent Intent { get; set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public bool IsFinishing { get; private set; }
        public View CurrentFocus => View.Focused != null && View.Focused.IsInside(mContent) ? View.Focused : null;
        internal ViewGroup ContentView => mContent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }

        public virtual void OnTrimMemory(TrimMemory level) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => keyCode == Keycode.Back;

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            OnBackPressed();
            return true;
        }

        public virtual void OnBackPressed() => Finish();

        // The host sends a tap as a down and an up event aimed at one view; the up event taps it.
        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Up && ev.Target != null)
                View.Tap(ev.Target);
            return true;
        }

        public void SetContentView(int layoutResID)
        {
            mContent.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, mContent, true);
        }

        public void SetContentView(View view)
        {
            mContent.RemoveAllViews();
            mContent.AddView(view);
        }

        public View FindViewById(int id) => mContent.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action) => Looper.RunOnMain(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => Looper.RunOnMain(action.Run);

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Looper.Post(() => AndroidHost.Finish(this));
        }

        // Entry points for AndroidHost, which makes the lifecycle calls in Android's order.
        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformPostCreate(Bundle state) => OnPostCreate(state);
        internal void PerformResume() { OnResume(); OnPostResume(); }
        internal void PerformPause() => OnPause();
        internal void PerformStop(bool saveState)
        {
            // The bundle filled by OnSaveInstanceState is discarded in this stub, so nothing saved
            // reaches a later OnCreate. Android hands it back when the activity is recreated.
            if (saveState)
                OnSaveInstanceState(new Bundle());
            OnStop();
        }
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        public Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) { }

        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public virtual void OnLowMemory() { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnTrimMemory(TrimMemory level) { }
        public virtual void OnRebind(Intent intent) { }
        public virtual bool OnUnbind(Intent intent) => false;
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnTaskRemoved(Intent rootIntent) { }
        public abstract IBinder OnBind(Intent intent);

        public void StopSelf() => AndroidHost.StopService(GetType());
    }

    // A dialog is part of the screen while shown; AndroidHost lists the open dialogs.
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal static readonly List<Dialog> Showing = new List<Dialog>();

        readonly FrameLayout mContent;
        bool mCreated, mShown, mCancelable = true;
        IDialogInterfaceOnCancelListener mCancelListener;
        IDialogInterfaceOnDismissListener mDismissListener;

        public Dialog(Context context) { Context = context; mContent = new FrameLayout(context); }
        /// <summary>
        /// The theme id is ignored in this stub, while Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; }
        public Window Window { get; } = new Window();
        public bool IsShowing { get; private set; }
        internal string Title { get; private set; }
        internal ViewGroup Content => mContent;

        public void SetTitle(string title) => Title = title;

        public void SetContentView(View view)
        {
            mContent.RemoveAllViews();
            mContent.AddView(view);
        }

        public void SetCancelable(bool flag) => mCancelable = flag;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => mCancelListener = listener;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => mDismissListener = listener;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual void Show()
        {
            if (!mCreated)
            {
                mCreated = true;
                OnCreate(null);
            }
            mShown = true;
            if (IsShowing)
                return;
            IsShowing = true;
            Showing.Add(this);
        }

        public virtual void Hide()
        {
            IsShowing = false;
            Showing.Remove(this);
        }

        public virtual void Dismiss()
        {
            if (!mShown)
                return;
            mShown = false;
            Hide();
            mDismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            mCancelListener?.OnCancel(this);
            Dismiss();
        }

        // The back key while the dialog is on top.
        internal void BackPressed()
        {
            if (mCancelable)
                Cancel();
        }
    }

    // Title, message, an optional custom view and up to three buttons (ids android:button1..3);
    // a button with empty text is left out; a button click runs its handler and dismisses.
    public class AlertDialog : Dialog
    {
        internal string Message;
        internal View CustomView;
        internal readonly (string Text, EventHandler<DialogClickEventArgs> Handler)[] Buttons = new (string, EventHandler<DialogClickEventArgs>)[3];

        public AlertDialog(Context context) : base(context) { }

        // A dialog already shown shows the new message in its message view, as Android does.
        public void SetMessage(string message)
        {
            Message = message;
            var view = Content.FindViewById<TextView>(Android.Resource.Id.Message);
            if (view != null)
                view.Text = message;
        }

        public void SetView(View view) => CustomView = view;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Android.Widget.Orientation.Vertical };
            if (!string.IsNullOrEmpty(Message))
                root.AddView(new TextView(Context) { Id = Android.Resource.Id.Message, Text = Message });
            if (CustomView != null)
                root.AddView(CustomView);
            int[] ids = { Android.Resource.Id.Button1, Android.Resource.Id.Button2, Android.Resource.Id.Button3 };
            for (int i = 0; i < 3; i++)
            {
                var (text, handler) = Buttons[i];
                if (string.IsNullOrEmpty(text))
                    continue;
                int which = -1 - i;
                var button = new Button(Context) { Id = ids[i], Text = text };
                button.Click += (sender, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                root.AddView(button);
            }
            SetContentView(root);
        }

        public class Builder : Java.Lang.Object
        {
            string mTitle, mMessage;
            View mView;
            bool mCancelable = true;
            IDialogInterfaceOnCancelListener mCancelListener;
            readonly (string, EventHandler<DialogClickEventArgs>)[] mButtons = new (string, EventHandler<DialogClickEventArgs>)[3];

            public Builder(Context context) { Context = context; }

            public Context Context { get; }

            public Builder SetTitle(string title) { mTitle = title; return this; }
            public Builder SetMessage(string message) { mMessage = message; return this; }
            /// <summary>
            /// The icon is ignored in this stub; Android shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetView(View view) { mView = view; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { mButtons[0] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { mButtons[1] = (text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { mButtons[2] = (text, handler); return this; }
            public Builder SetCancelable(bool cancelable) { mCancelable = cancelable; return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { mCancelListener = listener; return this; }

            public AlertDialog Create() => Fill(new AlertDialog(Context));

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }

            internal T Fill<T>(T dialog) where T : AlertDialog
            {
                dialog.SetTitle(mTitle);
                dialog.Message = mMessage;
                dialog.CustomView = mView;
                dialog.SetCancelable(mCancelable);
                dialog.SetOnCancelListener(mCancelListener);
                Array.Copy(mButtons, dialog.Buttons, 3);
                return dialog;
            }
        }
    }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    [Flags]
    public enum NotificationFlags { ShowLights = 1, OngoingEvent = 2, Insistent = 4, OnlyAlertOnce = 8, AutoCancel = 16, NoClear = 32, ForegroundService = 64 }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000, Immutable = 0x4000000, Mutable = 0x2000000 }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }
        /// <summary>
        /// The context, request code and flags are ignored in this stub, and a new object is always
        /// returned. Android reuses a matching pending intent and gives null for NoCreate when none
        /// exists.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The importance is not kept in this stub, unlike Android's channel, which exposes it.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; }
        public string Id { get; }
        public string Name { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public NotificationFlags Flags { get; set; }
        public int Icon { get; set; }
        public int Color { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public string ChannelId { get; internal set; }
        internal string ContentTitle { get; set; }
        internal string ContentText { get; set; }
        internal string BigText { get; set; }

        // The expanded text when it has one.
        public override string ToString() => ContentTitle + ": " + (BigText ?? ContentText)?.Replace("\n", " / ");
    }

    // Records posted notifications by id so the host can list them.
    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        internal readonly SortedDictionary<int, Notification> Posted = new SortedDictionary<int, Notification>();
        readonly Dictionary<string, NotificationChannel> mChannels = new Dictionary<string, NotificationChannel>();

        public void Notify(int id, Notification notification) { lock (Posted) Posted[id] = notification; }
        public void Cancel(int id) { lock (Posted) Posted.Remove(id); }
        public void CancelAll() { lock (Posted) Posted.Clear(); }
        /// <summary>
        /// A channel whose id is already known is left as it was in this stub, while Android
        /// updates its name and description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { lock (mChannels) if (!mChannels.ContainsKey(channel.Id)) mChannels[channel.Id] = channel; }
        public NotificationChannel GetNotificationChannel(string channelId) { lock (mChannels) return mChannels.TryGetValue(channelId, out var c) ? c : null; }
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal static readonly ActivityManager Instance = new ActivityManager();

        public static ActivityManager FromContext(Context context) => Instance;
        /// <summary>
        /// A fixed 256 in this stub; Android reports a value that depends on the device.
        /// </summary>
        public int MemoryClass => 256;

        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // Figures come from the .NET garbage collector of this process, not from the device's
            // memory as on Android.
            var info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            outInfo.AvailMem = Math.Max(0, info.TotalAvailableMemoryBytes - GC.GetTotalMemory(false));
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }
            public long TotalMem { get; set; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }
}
