/*
 * Static trace helpers: LogD and LogW write a message to the trace listeners under the category D
 * or W, and the format overloads build it with string.Format first.
 */
using System;
using System.Diagnostics;

namespace Common.Util
{
    /// <summary>
    /// Debug log and assertions; writes to the debug trace listeners.
    /// </summary>
    public static class D
    {
        public static void LogD(string message)
        {
            Trace.WriteLine(message, "D");
        }

        public static void LogD(string format, params object[] args)
        {
            LogD(string.Format(format, args));
        }

        public static void LogW(string message)
        {
            Trace.WriteLine(message, "W");
        }

        public static void LogW(string format, params object[] args)
        {
            LogW(string.Format(format, args));
        }

        public static void Assert(bool condition)
        {
            // Writes only when the condition is false, attaching the current stack trace; it never
            // throws, so execution goes on either way.
            Trace.WriteLineIf(!condition, "Assertion failed: " + Environment.StackTrace, "D");
        }
    }
}
