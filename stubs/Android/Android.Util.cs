// Stand-in for Mono.Android's Android (Manifest, Resource), Android.Util and Android.Text: logging to
// the .NET debug trace, layout attribute sets, a fixed display, and text-change plumbing.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }

    // Platform resource ids (android.R) that the app names.
    public sealed class Resource
    {
        public static class Attribute { public const int ListDivider = 16843284; }
        public static class Color { public const int Transparent = 17170445; }
        public static class Drawable { public const int IcDialogAlert = 17301543; public const int ToastFrame = 17301654; }
        public static class Id
        {
            public const int Content = 16908290;
            public const int Message = 16908299;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine("D/" + tag + ": " + msg);
            // Always returns 0 in this stub, unlike Android's Log.d, which returns the number of
            // bytes written to the log.
            return 0;
        }

        public static int Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
    }

    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceURI, string name);
    }

    // Reading android: attributes of an inflated element, as the stand-in views do in their constructors.
    internal static class AttributeSetExtensions
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";

        internal static string Attr(this IAttributeSet attrs, string name) => attrs?.GetAttributeValue(AndroidNs, name);

        // Text with @string/… references resolved.
        internal static string Text(this IAttributeSet attrs, string name) => ResourceIdManager.Resolve(attrs.Attr(name));

        internal static bool Bool(this IAttributeSet attrs, string name, bool defaultValue)
        {
            var value = attrs.Attr(name);
            return value == null ? defaultValue : value == "true";
        }

        // The id of a reference such as "@+id/Name" or "@drawable/icon"; 0 when there is none.
        internal static int ResourceId(this IAttributeSet attrs, string name)
        {
            var value = attrs.Attr(name);
            if (value == null || !value.StartsWith("@") || value.StartsWith("@android:"))
                return 0;
            int slash = value.IndexOf('/');
            return slash < 0 ? 0 : ResourceIdManager.IdOf(value.Substring(1, slash - 1).TrimStart('+'), value.Substring(slash + 1));
        }
    }

    public class SparseArray : Java.Lang.Object
    {
        readonly SortedList<int, Java.Lang.Object> mItems = new SortedList<int, Java.Lang.Object>();
        public int Size() => mItems.Count;
        public Java.Lang.Object ValueAt(int index) => mItems.Values[index];
        public void Put(int key, Java.Lang.Object value) => mItems[key] = value;
    }

    // The stand-in display: 1080x1920 at density 1.
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 1f;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationPassword = 128, TextVariationVisiblePassword = 144, NumberFlagSigned = 4096, NumberFlagDecimal = 8192, TextFlagNoSuggestions = 524288 }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public interface IInputFilter { }

    // Cuts text set on a TextView to Max characters.
    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        /// <summary>
        /// Always true here and the context is ignored, unlike Android, which follows the device's
        /// 12- or 24-hour clock setting and falls back to the locale when none is set.
        /// </summary>
        public static bool Is24HourFormat(Android.Content.Context context) => true;
    }
}

namespace Android.Text.Style
{
    // Kept so that the namespace a using line of the app names exists.
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
        public int ForegroundColor { get; }
    }
}
