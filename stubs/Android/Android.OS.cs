// Stand-in for Mono.Android's Android.OS: Bundle as a plain dictionary, a fixed Build, and the one
// main-thread message loop (Looper) that Handler, RunOnUiThread and View.Post post to; the host pumps it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> mMap = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var e in other.mMap) mMap[e.Key] = e.Value; }

        public bool ContainsKey(string key) => mMap.ContainsKey(key);
        public void Remove(string key) => mMap.Remove(key);
        public int Size() => mMap.Count;

        T Get<T>(string key, T defaultValue) => mMap.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutString(string key, string value) => mMap[key] = value;
        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public void PutInt(string key, int value) => mMap[key] = value;
        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public void PutLong(string key, long value) => mMap[key] = value;
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public void PutBoolean(string key, bool value) => mMap[key] = value;
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public void PutStringArray(string key, string[] value) => mMap[key] = value;
        public string[] GetStringArray(string key) => Get<string[]>(key, null);

        // Object references kept by the stand-ins themselves (e.g. FragmentManager.PutFragment).
        internal void PutObject(string key, object value) => mMap[key] = value;
        internal object GetObject(string key) => Get<object>(key, null);

        public override string ToString() => "Bundle[" + string.Join(", ", mMap.Keys) + "]";
    }

    public enum BuildVersionCodes
    {
        JellyBean = 16, JellyBeanMr1, JellyBeanMr2, Kitkat, KitkatWatch, Lollipop, LollipopMr1, M, N, NMr1, O, OMr1, P, Q, R, S, SV2, Tiramisu
    }

    // The stand-in device: Android 11 (API 30).
    public static class Build
    {
        /// <summary>
        /// Fixed values, unlike Android, which reports the actual device's manufacturer and model.
        /// </summary>
        public static string Manufacturer => "StandIn";
        public static string Model => "Console";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
            public static string Release => "11";
        }

        public static class VERSION_CODES
        {
            public const BuildVersionCodes Lollipop = BuildVersionCodes.Lollipop;
            public const BuildVersionCodes LollipopMr1 = BuildVersionCodes.LollipopMr1;
        }
    }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// Whatever thread creates it, this Handler posts to the one main loop, unlike Android,
        /// where the parameterless Handler binds to the creating thread's Looper and throws if that
        /// thread has none.
        /// </summary>
        public Handler() { }

        public bool Post(Action action) { Looper.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable runnable) { Looper.Post(runnable.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.Post(action, delayMillis); return true; }
    }

    // The single main-thread message queue. Messages posted from any thread wait here until the host
    // pumps the loop on the main thread; messages with the same due time run in posting order.
    public sealed class Looper : Java.Lang.Object
    {
        static readonly List<(long Due, Action Action)> sQueue = new List<(long, Action)>();

        internal static Thread MainThread = Thread.CurrentThread;
        internal static bool IsMainThread => Thread.CurrentThread == MainThread;

        internal static void Post(Action action, long delayMillis = 0)
        {
            lock (sQueue)
            {
                long due = Environment.TickCount64 + Math.Max(0, delayMillis);
                int i = sQueue.Count;
                while (i > 0 && sQueue[i - 1].Due > due)
                    i--;
                sQueue.Insert(i, (due, action));
                Monitor.PulseAll(sQueue);
            }
        }

        internal static void RunOnMain(Action action)
        {
            if (IsMainThread)
                action();
            else
                Post(action);
        }

        // Runs every due message, including ones posted meanwhile; returns how many ran.
        internal static int RunPending()
        {
            int count = 0;
            while (true)
            {
                Action next = null;
                lock (sQueue)
                {
                    if (sQueue.Count > 0 && sQueue[0].Due <= Environment.TickCount64)
                    {
                        next = sQueue[0].Action;
                        sQueue.RemoveAt(0);
                    }
                }
                if (next == null)
                    return count;
                next();
                count++;
            }
        }

        // Runs messages as they become due until the time is up.
        internal static void Run(int millis)
        {
            long end = Environment.TickCount64 + millis;
            while (true)
            {
                RunPending();
                lock (sQueue)
                {
                    long now = Environment.TickCount64;
                    if (now >= end)
                        return;
                    long wait = end - now;
                    if (sQueue.Count > 0)
                        wait = Math.Max(0, Math.Min(wait, sQueue[0].Due - now));
                    if (wait > 0)
                        Monitor.Wait(sQueue, (int)wait);
                }
            }
        }
    }

    // Sends await continuations that started on the main thread back through the main loop.
    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Looper.Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
