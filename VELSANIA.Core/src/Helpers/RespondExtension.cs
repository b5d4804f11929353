/*
 * Runs queued actions on two long-lived background threads, one for requests and one for
 * responses. Each thread works through its queue one item at a time, in posting order. Work is
 * tagged with its owner, so CancelPendingRequests can drop that owner's queued request work and
 * call the cancel actions of the dropped items and the running one. An exception in a work item is
 * logged, and the thread goes on with the next item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Util;

namespace VELSANIA.Core.Helpers
{
    /// <summary>
    /// An object that runs its work on the request thread and gets its results on the respond
    /// thread.
    /// </summary>
    public interface IRequestRespond
    {
    }

    /// <summary>
    /// One background thread that runs queued work in order.
    /// </summary>
    public class WorkerThread
    {
        private class Work
        {
            public object Owner;
            public Action Run;
            public Action Cancel;
        }

        private readonly object mLock = new object();
        private readonly LinkedList<Work> mQueue = new LinkedList<Work>();
        private Work mCurrent;

        public WorkerThread(string name)
        {
            // A background thread, so it never keeps the process alive; its loop runs for the life
            // of the process.
            new Thread(Loop) { Name = name, IsBackground = true }.Start();
        }

        public void Post(object owner, Action run, Action cancel = null)
        {
            lock (mLock)
            {
                mQueue.AddLast(new Work { Owner = owner, Run = run, Cancel = cancel });
                Monitor.Pulse(mLock);
            }
        }

        /// <summary>Drops the owner's queued work and cancels the one that is running.</summary>
        public void Cancel(object owner)
        {
            List<Work> cancelled;
            lock (mLock)
            {
                // Owners are compared by reference, since Owner is typed object.
                cancelled = mQueue.Where(w => w.Owner == owner).ToList();
                cancelled.ForEach(w => mQueue.Remove(w));
                if (mCurrent != null && mCurrent.Owner == owner)
                {
                    cancelled.Add(mCurrent);
                }
            }
            // The cancel actions run outside the lock, so they may post new work. The running item
            // is not stopped: its Run keeps going while its cancel is called.
            cancelled.ForEach(w => w.Cancel?.Invoke());
        }

        private void Loop()
        {
            while (true)
            {
                lock (mLock)
                {
                    // Cleared under the lock before waiting, so Cancel never treats a finished
                    // item as running.
                    mCurrent = null;
                    while (mQueue.Count == 0)
                    {
                        Monitor.Wait(mLock);
                    }
                    mCurrent = mQueue.First.Value;
                    mQueue.RemoveFirst();
                }
                try
                {
                    // Runs outside the lock, so a long item does not block Post or Cancel.
                    mCurrent.Run();
                }
                catch (Exception ex)
                {
                    D.LogW("{0}: {1}", Thread.CurrentThread.Name, ex);
                }
            }
        }
    }

    public static class RespondExtension
    {
        private static readonly WorkerThread sRequestThread = new WorkerThread("Request");

        private static readonly WorkerThread sRespondThread = new WorkerThread("Respond");

        public static void BeginInvokeOnRequestThread(this IRequestRespond owner, Action action)
        {
            sRequestThread.Post(owner, action);
        }

        /// <summary>Runs action(param) on the request thread; cancel(param) if the owner cancels it.</summary>
        public static void BeginInvokeOnRequestThread<T>(this IRequestRespond owner, Action<T> action, Action<T> cancel, T param)
        {
            sRequestThread.Post(owner, () => action(param), cancel == null ? null : () => cancel(param));
        }

        public static void BeginInvokeOnRespondThread(this IRequestRespond owner, Action action)
        {
            sRespondThread.Post(owner, action);
        }

        public static void CancelPendingRequests(this IRequestRespond owner)
        {
            // Only the request thread is touched; work already posted to the respond thread still
            // runs.
            sRequestThread.Cancel(owner);
        }
    }
}
