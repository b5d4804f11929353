// Stand-in for Mono.Android's Java.Lang and Java.Util: plain .NET objects, no Java VM behind them.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        /// <summary>
        /// Always zero here, where Mono.Android gives the handle of the Java peer object.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public Class Class => Class.FromType(GetType());

        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }

        // Java.Lang.Object converts to and from plain values the way the Xamarin binding does.
        public static implicit operator Object(string value) => value == null ? null : new ValueObject(value);
        /// <summary>
        /// Unlike the binding, which creates a Java object, both conversions here only keep the
        /// .NET value in a ValueObject.
        /// </summary>
        public static implicit operator Object(string[] value) => value == null ? null : new ValueObject(value);
        public static explicit operator string(Object value) => value?.ToString();
    }

    // A plain .NET value carried where Java expects a java.lang.Object.
    internal sealed class ValueObject : Object
    {
        internal readonly object Value;
        internal ValueObject(object value) { Value = value; }
        public override string ToString() => Value?.ToString();
    }

    public sealed class Class : Object
    {
        static readonly Dictionary<Type, Class> sClasses = new Dictionary<Type, Class>();
        readonly Type mType;
        Class(Type type) { mType = type; }

        /// <summary>
        /// The .NET type's full name, not the Java class name the binding reports.
        /// </summary>
        public string Name => mType.FullName;
        public string SimpleName => mType.Name;

        public static Class FromType(Type type)
        {
            lock (sClasses)
            {
                if (!sClasses.TryGetValue(type, out var c))
                    sClasses[type] = c = new Class(type);
                return c;
            }
        }
    }

    public interface IRunnable
    {
        void Run();
    }

    // In Xamarin a Java throwable is also a .NET exception.
    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public IntPtr Handle => IntPtr.Zero;
        public Class Class => Class.FromType(GetType());
        public void Dispose() { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class OutOfMemoryError : Throwable
    {
        public OutOfMemoryError() { }
        public OutOfMemoryError(string message) : base(message) { }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, string.Empty) { }
        public Locale(string language, string country)
        {
            // Null becomes empty here, where java.util.Locale throws, and the case of language and
            // country is kept as given.
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public string Language { get; }
        public string Country { get; }

        /// <summary>
        /// Fixed at en_US here, not taken from the device's locale.
        /// </summary>
        public static Locale Default { get; set; } = new Locale("en", "US");

        public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
    }
}
