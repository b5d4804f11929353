// Stand-in for Mono.Android's Android.Content (+ .PM, .Res), Android.Provider, Android.Net and
// Android.Database: Context and Intent as plain objects, in-memory preferences, resources read from the
// app's Resources folder through ResourceIdManager, and the Permission answers (the rules are in AndroidX.Core.Content.ContextCompat).
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";

        static readonly Dictionary<string, SharedPreferences> sPreferences = new Dictionary<string, SharedPreferences>();

        public virtual Resources Resources => Resources.Shared;
        public virtual string PackageName => "com.lanvotia.bfm.layer";
        public virtual Context ApplicationContext => Application.Context;
        public ContentResolver ContentResolver => ContentResolver.Instance;

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return NotificationManager.Instance;
                case InputMethodService: return InputMethodManager.Instance;
                case WindowService: return WindowManager.Instance;
                case LayoutInflaterService: return LayoutInflater.From(this);
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => AndroidHost.Launch(intent);
        public virtual void StartService(Intent service) => AndroidHost.StartService(service);

        /// <summary>
        /// The mode is ignored here and values live only in memory for the process, unlike Android,
        /// which keeps preferences in a file that survives restarts.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (sPreferences)
            {
                if (!sPreferences.TryGetValue(name, out var p))
                    sPreferences[name] = p = new SharedPreferences();
                return p;
            }
        }

        /// <summary>
        /// This returns the same context and ignores the override, unlike Android, which returns a
        /// new context whose resources use the given configuration.
        /// </summary>
        public virtual Context CreateConfigurationContext(Configuration overrideConfiguration) => this;
        /// <summary>
        /// This always returns an empty TypedArray and ignores attrs, unlike Android, which
        /// resolves the attributes against the context's theme.
        /// </summary>
        public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray();
    }

    public class ContextWrapper : Context
    {
        /// <summary>
        /// This returns the wrapper itself, unlike Android, where BaseContext is the context that
        /// was wrapped.
        /// </summary>
        public virtual Context BaseContext => this;
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }

    public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, MultiProcess = 4, Append = 32 }

    public enum TrimMemory { RunningModerate = 5, RunningLow = 10, RunningCritical = 15, UiHidden = 20, Background = 40, Moderate = 60, Complete = 80 }

    [Flags]
    public enum ActivityFlags { ClearTask = 0x8000, NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, ClearTop = 0x4000000 }

    // An intent: action, data, target class and extras in a plain Bundle.
    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionMain = "android.intent.action.MAIN";

        Bundle mExtras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        internal Type ComponentType { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        // Like Android, a copy of the extras, or null when there are none.
        public Bundle Extras => mExtras == null ? null : new Bundle(mExtras);
        Bundle ExtrasToFill => mExtras ?? (mExtras = new Bundle());

        public Intent PutExtra(string name, string value) { ExtrasToFill.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { ExtrasToFill.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { ExtrasToFill.PutLong(name, value); return this; }
        public Intent PutExtra(string name, bool value) { ExtrasToFill.PutBoolean(name, value); return this; }

        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " cmp=" + ComponentType?.Name + " }";
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    // In-memory preferences: one dictionary per name for the life of the process.
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        T Get<T>(string key, T defValue) { lock (mValues) return mValues.TryGetValue(key, out var v) && v is T t ? t : defValue; }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences mOwner;
            readonly List<Action<Dictionary<string, object>>> mEdits = new List<Action<Dictionary<string, object>>>();
            public Editor(SharedPreferences owner) { mOwner = owner; }

            ISharedPreferencesEditor Put(string key, object value) { mEdits.Add(d => d[key] = value); return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { mEdits.Add(d => d.Remove(key)); return this; }
            /// <summary>
            /// Here Apply writes synchronously by calling Commit, and Commit always reports true;
            /// on Android, Apply updates memory at once but writes the file in the background, and
            /// Commit can return false when the write fails.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (mOwner.mValues)
                    foreach (var edit in mEdits)
                        edit(mOwner.mValues);
                mEdits.Clear();
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Locale = 4, Keyboard = 16, KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2, Square = 3 }

    public enum HardKeyboardHidden { Undefined = 0, No = 1, Yes = 2 }

    // The stand-in device is a portrait phone without a hardware keyboard.
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public HardKeyboardHidden HardKeyboardHidden { get; set; } = HardKeyboardHidden.Yes;
        public void SetLocale(Java.Util.Locale locale) => Locale = locale;
        public override string ToString() => "{" + Locale + " " + Orientation + "}";
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        // Text from values/strings.xml; a missing string throws as on Android.
        public string GetString(int id) =>
            ResourceIdManager.Value("string", id) ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));

        /// <summary>
        /// defPackage is ignored, and only a bare name is looked up, unlike Android, which also
        /// accepts a name of the form package:type/name.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ResourceIdManager.IdOf(defType, name);

        // A color from values/colors.xml as ARGB; unknown colors are transparent (nothing is drawn).
        internal static int ColorOf(int id)
        {
            var text = ResourceIdManager.Value("color", id);
            if (text == null || !text.StartsWith("#"))
                return 0;
            var hex = text.Substring(1);
            if (hex.Length <= 4)
                hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), c => new string(c, 2)));
            uint argb = uint.Parse(hex, NumberStyles.HexNumber);
            return (int)(hex.Length == 6 ? 0xFF000000 | argb : argb);
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class TypedArray : Java.Lang.Object
    {
        public Android.Graphics.Drawables.Drawable GetDrawable(int index) => new Android.Graphics.Drawables.Drawable();
        public void Recycle() { }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // ANDROID_ID: 16 hex digits, stable for this machine and user.
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                // Only ANDROID_ID is answered here, and every other name gives null, unlike
                // Android, which returns the stored value of any known secure setting.
                if (name != AndroidId)
                    return null;
                ulong hash = 14695981039346656037;
                foreach (char c in Environment.MachineName + "/" + Environment.UserName)
                    hash = (hash ^ c) * 1099511628211;
                return hash.ToString("x16");
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string mText;
        Uri(string text) { mText = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + ssp + (fragment == null ? string.Empty : "#" + fragment));

        /// <summary>
        /// A relative URI gives null here because System.Uri accepts only an absolute one, unlike
        /// Android, which returns the path of a relative hierarchical URI too.
        /// </summary>
        public string EncodedPath => System.Uri.TryCreate(mText, UriKind.Absolute, out var u) ? u.AbsolutePath : null;

        public override string ToString() => mText;
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object { }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
    }
}
