// Stand-in for the Android system side of a running app: the engine a console host drives. It starts
// the Application and activities (lifecycle in Android's order), services and broadcast receivers,
// pumps the main loop, dumps the screen as text and passes on the user's touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision.Barcodes;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;

namespace Android.App
{
    public static class AndroidHost
    {
        static readonly List<Activity> sActivities = new List<Activity>();
        static readonly Dictionary<Type, Service> sServices = new Dictionary<Type, Service>();
        static readonly List<string> sEvents = new List<string>();
        static List<Assembly> sAssemblies;
        static int sStartId;

        /// <summary>The activity on top (resumed), or null when the app has none.</summary>
        public static Activity CurrentActivity => sActivities.LastOrDefault();

        /// <summary>Registers the app's Resource class (nested Layout, Id, String, … int fields) and
        /// its Resources folder (holding layout/ and values/).</summary>
        public static void RegisterResources(Type resourceType, string resourceFolder) => ResourceIdManager.Register(resourceType, resourceFolder);

        /// <summary>Makes the folder the app's own files folder, which Xamarin.Android gives as
        /// Environment.SpecialFolder.Personal (here HOME/Documents, so HOME is set to the folder).</summary>
        public static void SetFilesFolder(string folder)
        {
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", folder);
        }

        /// <summary>Makes the calling thread the main thread, creates the Application (the given type,
        /// else the [Application] subclass in the app's assemblies, else a plain one), calls its
        /// OnCreate and pumps the main loop.</summary>
        public static Application StartApplication(Type applicationType = null)
        {
            Init();
            applicationType = applicationType
                ?? AppTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false))
                ?? typeof(Application);
            var application = (Application)Create(applicationType);
            Application.SetCurrent(application);
            application.OnCreate();
            Pump();
            return application;
        }

        /// <summary>Starts an activity (the given type, else the one marked MainLauncher) with
        /// Android's lifecycle calls and pumps the main loop.</summary>
        public static Activity StartActivity(Type activityType = null)
        {
            Init();
            activityType = activityType
                ?? AppTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity is marked MainLauncher.");
            LaunchNow(new Intent(Application.Context, activityType) { Action = Intent.ActionMain });
            Pump();
            return CurrentActivity;
        }

        /// <summary>Refuse: the permission is not granted and the user refuses it when asked (not asked yet).
        /// Allow: the user allows it when asked, so the next request's answer grants it.</summary>
        public static void RefusePermission(string permission, bool refuse = true)
        {
            if (refuse)
            {
                AndroidX.Core.Content.ContextCompat.NotGranted.Add(permission);
                AndroidX.Core.Content.ContextCompat.Refusing.Add(permission);
                AndroidX.Core.Content.ContextCompat.RefusedRequests.Remove(permission);
            }
            else
                AndroidX.Core.Content.ContextCompat.Refusing.Remove(permission);
        }

        /// <summary>Runs every message that is due on the main loop.</summary>
        public static void Pump() => Looper.RunPending();

        /// <summary>Runs the main loop for the given time (timers, network replies, delayed posts).</summary>
        public static void Wait(int milliseconds) => Looper.Run(milliseconds);

        /// <summary>The screen as text: the current activity's visible views (type, #id name, "text",
        /// [state]), rows of lists numbered, then open dialogs, posted notifications, and what
        /// happened since the last dump (toasts, intents for other apps).</summary>
        public static string DumpScreen()
        {
            var sb = new StringBuilder();
            var activity = CurrentActivity;
            if (activity == null)
                sb.AppendLine("(no activity: the app is closed)");
            else
            {
                sb.AppendLine("Activity " + activity.GetType().Name);
                foreach (var child in activity.ContentView.Children)
                    Dump(sb, child, 1, string.Empty);
            }
            foreach (var dialog in Dialog.Showing)
            {
                sb.AppendLine("Dialog" + (string.IsNullOrEmpty(dialog.Title) ? string.Empty : " \"" + dialog.Title + "\""));
                foreach (var child in dialog.Content.Children)
                    Dump(sb, child, 1, string.Empty);
            }
            lock (NotificationManager.Instance.Posted)
                foreach (var n in NotificationManager.Instance.Posted)
                    sb.AppendLine("Notification " + n.Key + ": " + n.Value);
            lock (sEvents)
            {
                sEvents.ForEach(e => sb.AppendLine(e));
                sEvents.Clear();
            }
            return sb.ToString();
        }

        /// <summary>Taps the visible view with this id name (the index-th if several): touch
        /// listeners, then the click of the view or of the clickable view or list row holding it;
        /// a check box or switch toggles. Views behind an open dialog cannot be tapped.</summary>
        public static void Tap(string idName, int index = 0)
        {
            TapView(Find(idName, index));
            Pump();
        }

        /// <summary>Types text into a text view (focus, Text, TextChanged; with done, the keyboard's
        /// Done action too). A date picker takes yyyy-MM-dd, a time picker HH:mm.</summary>
        public static void TypeText(string idName, string text, bool done = false)
        {
            var view = Find(idName, 0);
            if (!view.Enabled)
                throw new InvalidOperationException(idName + " is disabled");
            switch (view)
            {
                case DatePicker picker:
                    var date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    picker.UpdateDate(date.Year, date.Month - 1, date.Day);
                    break;
                case TimePicker picker:
                    var time = TimeSpan.ParseExact(text, "hh\\:mm", CultureInfo.InvariantCulture);
                    picker.Hour = time.Hours;
                    picker.Minute = time.Minutes;
                    break;
                case TextView textView:
                    textView.RequestFocus();
                    textView.Text = text;
                    (textView as EditText)?.SetSelection(textView.Text.Length);
                    if (done)
                        textView.OnEditorAction(ImeAction.Done);
                    break;
                default:
                    throw new ArgumentException(idName + " is a " + view.GetType().Name + ", not a text view");
            }
            Pump();
        }

        /// <summary>Picks row N of a list (ListView, RecyclerView; on a ViewPager
        /// it selects page N): the list with this id name, else the first list on the top window.</summary>
        public static void PickRow(int row, string listIdName = null)
        {
            var list = listIdName != null ? Find(listIdName, 0)
                : Visible(Windows().First()).FirstOrDefault(v => v is AdapterView || v is RecyclerView || v is ViewPager)
                ?? throw new InvalidOperationException("The screen shows no list");
            if (list is ViewPager pager)
                pager.SetCurrentItem(row, false);
            else
                TapView((list as ViewGroup)?.GetChildAt(row) ?? throw new ArgumentOutOfRangeException(nameof(row), "The list has " + (list as ViewGroup)?.ChildCount + " rows"));
            Pump();
        }

        /// <summary>The back key: cancels the top dialog, else goes to the current activity
        /// (OnKeyDown/OnKeyUp, by default OnBackPressed).</summary>
        public static void Back()
        {
            var dialog = Dialog.Showing.LastOrDefault();
            if (dialog != null)
                dialog.BackPressed();
            else if (CurrentActivity != null)
            {
                CurrentActivity.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
                CurrentActivity.OnKeyUp(Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back));
            }
            Pump();
        }

        /// <summary>Opens the left (start) or right (end) drawer of the screen's DrawerLayout.</summary>
        public static void OpenDrawer(bool left)
        {
            var drawer = CurrentActivity == null ? null : Visible(CurrentActivity.ContentView).OfType<DrawerLayout>().FirstOrDefault();
            if (drawer == null)
                throw new InvalidOperationException("The screen has no drawer layout");
            drawer.OpenDrawer(left ? AndroidX.Core.View.GravityCompat.Start : AndroidX.Core.View.GravityCompat.End);
            Pump();
        }

        /// <summary>Shows a QR code with this text to the running camera; false when no camera runs.</summary>
        public static bool ScanQr(string text)
        {
            bool seen = BarcodeDetector.Scan(text);
            Pump();
            return seen;
        }

        /// <summary>Taps the posted notification with this id: its content intent starts; false when
        /// no such notification is posted.</summary>
        public static bool TapNotification(int id)
        {
            Notification notification;
            lock (NotificationManager.Instance.Posted)
                if (!NotificationManager.Instance.Posted.TryGetValue(id, out notification))
                    return false;
            if (notification.ContentIntent != null)
                Launch(notification.ContentIntent.Intent);
            Pump();
            return true;
        }

        /// <summary>The user swipes the app away from the recent apps: its activities finish and its
        /// running services get OnTaskRemoved.</summary>
        public static void RemoveTask()
        {
            var rootIntent = sActivities.FirstOrDefault()?.Intent;
            foreach (var activity in sActivities.AsEnumerable().Reverse().ToList())
                Finish(activity);
            foreach (var service in sServices.Values.ToList())
                service.OnTaskRemoved(rootIntent);
            Pump();
        }

        /// <summary>Sends BOOT_COMPLETED to the app's [BroadcastReceiver]s whose [IntentFilter] lists
        /// it; returns how many received it.</summary>
        public static int SendBootCompleted()
        {
            Init();
            int count = Deliver(new Intent(Intent.ActionBootCompleted));
            Pump();
            return count;
        }

        static void Init()
        {
            if (SynchronizationContext.Current is LooperSynchronizationContext)
                return;
            Looper.MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext());
        }

        internal static void ShowToast(string text) => Event("Toast: " + text);

        static void Event(string text)
        {
            lock (sEvents)
                sEvents.Add(text);
        }

        // Context.StartActivity: the activity starts on the next main-loop turn.
        internal static void Launch(Intent intent) => Looper.Post(() => LaunchNow(intent));

        static void LaunchNow(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                Event("Intent for another app: " + intent);
                return;
            }
            var top = CurrentActivity;
            bool singleTop = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop || (intent.Flags & ActivityFlags.SingleTop) != 0;
            if (top != null && top.GetType() == type && singleTop)
            {
                top.PerformPause();
                top.PerformNewIntent(intent);
                top.PerformResume();
                return;
            }
            var activity = (Activity)Create(type);
            activity.Intent = intent;
            top?.PerformPause();
            sActivities.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformPostCreate(null);
            activity.PerformResume();
            top?.PerformStop(true);
        }

        // Activity.Finish: the activity below (if any) comes back, then the finished one is destroyed.
        internal static void Finish(Activity activity)
        {
            int index = sActivities.IndexOf(activity);
            if (index < 0)
                return;
            bool wasTop = index == sActivities.Count - 1;
            if (wasTop)
                activity.PerformPause();
            sActivities.RemoveAt(index);
            Dialog.Showing.RemoveAll(d => d.Context == activity);
            if (wasTop && CurrentActivity != null)
            {
                CurrentActivity.PerformRestart();
                CurrentActivity.PerformStart();
                CurrentActivity.PerformResume();
            }
            activity.PerformStop(false);
            activity.PerformDestroy();
            activity.ContentView.RemoveAllViews();
        }

        internal static void StartService(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
                return;
            Looper.Post(() =>
            {
                if (!sServices.TryGetValue(type, out var service))
                {
                    sServices[type] = service = (Service)Create(type);
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++sStartId);
            });
        }

        internal static bool StopService(Type type)
        {
            if (type == null || !sServices.Remove(type, out var service))
                return false;
            Looper.Post(service.OnDestroy);
            return true;
        }

        static int Deliver(Intent intent)
        {
            var receivers = AppTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(BroadcastReceiverAttribute), false)
                && (t == intent.ComponentType || t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))).ToList();
            foreach (var type in receivers)
                ((BroadcastReceiver)Create(type)).OnReceive(Application.Context, intent);
            return receivers.Count;
        }

        // The app's assemblies: every assembly of the program that references this one.
        internal static IEnumerable<Assembly> AppAssemblies()
        {
            if (sAssemblies == null)
            {
                foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { Assembly.Load(AssemblyName.GetAssemblyName(file)); }
                    catch (Exception) { }
                }
                sAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Android")).ToList();
            }
            return sAssemblies;
        }

        static IEnumerable<Type> AppTypes() => AppAssemblies().SelectMany(a =>
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        });

        // Android creates app components through their default or (IntPtr, JniHandleOwnership) constructor.
        static object Create(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            try
            {
                var ctor = type.GetConstructor(flags, null, Type.EmptyTypes, null);
                if (ctor != null)
                    return ctor.Invoke(null);
                ctor = type.GetConstructor(flags, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
                    ?? throw new MissingMethodException(type.FullName + " has no default or (IntPtr, JniHandleOwnership) constructor");
                return ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // Windows on screen, top first: open dialogs, then the current activity.
        static List<View> Windows()
        {
            var windows = Dialog.Showing.AsEnumerable().Reverse().Select(d => (View)d.Content).ToList();
            if (CurrentActivity != null)
                windows.Add(CurrentActivity.ContentView);
            return windows;
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    if (!(group is DrawerLayout drawer) || drawer.Shows(child))
                        foreach (var v in Visible(child))
                            yield return v;
        }

        static View Find(string idName, int index)
        {
            int id = ResourceIdManager.IdOf("id", idName);
            if (id == 0)
                throw new ArgumentException("Unknown id name: " + idName);
            var windows = Windows();
            foreach (var window in windows)
            {
                var matches = Visible(window).Where(v => v.Id == id).ToList();
                if (matches.Count <= index)
                    continue;
                if (window != windows[0])
                    throw new InvalidOperationException(idName + " is behind the open dialog");
                return matches[index];
            }
            throw new ArgumentException("No visible view with id " + idName + (index > 0 ? " #" + index : string.Empty));
        }

        // A touch reaches the activity's DispatchTouchEvent, except inside a dialog.
        static void TapView(View view)
        {
            var activity = CurrentActivity;
            if (activity != null && view.IsInside(activity.ContentView))
            {
                activity.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, view));
                activity.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, view));
            }
            else
                View.Tap(view);
        }

        static void Dump(StringBuilder sb, View view, int depth, string prefix)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            var name = view.Id == View.NoId ? null : ResourceIdManager.NameOf(view.Id);
            var text = view.DumpText;
            sb.Append(' ', depth * 2).Append(prefix).Append(view.GetType().Name);
            if (name != null)
                sb.Append(" #").Append(name);
            if (text != null)
                sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            sb.Append(view.DumpState);
            if (view.IsFocused)
                sb.Append(" [focused]");
            sb.AppendLine();
            if (!(view is ViewGroup group))
                return;
            bool rows = group is AdapterView || group is RecyclerView;
            var children = group.Children.ToList();
            for (int i = 0; i < children.Count; i++)
                if (!(group is DrawerLayout drawer) || drawer.Shows(children[i]))
                    Dump(sb, children[i], depth + 1, rows ? "[" + i + "] " : string.Empty);
        }
    }
}
