using System;
using System.Threading;

namespace Common.System
{
    /// <summary>
    /// The work that a <see cref="ManualTimer"/> runs at each tick.
    /// </summary>
    public abstract class WorkItem
    {
        internal abstract void Run();

        internal abstract void Cancel(object state);
    }

    public class WorkItem<T> : WorkItem
    {
        public T Arg1 { get; set; }

        public event Action<WorkItem, T> ActionEvent;

        /// <summary>Raised when the timer is stopped with its work cancelled.</summary>
        public event Action<object> CancelEvent;

        internal override void Run()
        {
            ActionEvent?.Invoke(this, Arg1);
        }

        internal override void Cancel(object state)
        {
            CancelEvent?.Invoke(state);
        }
    }

    /// <summary>
    /// The state handed to a work item's cancel handler: the responders whose requests are to be
    /// cancelled.
    /// </summary>
    public class AsyncUserState<T>
    {
        public T UserState { get; set; }

        public global::System.Collections.Generic.List<object> RespondCollection { get; } = new global::System.Collections.Generic.List<object>();
    }

    /// <summary>
    /// Runs a work item every interval (milliseconds) on a thread-pool thread; one tick at a time.
    /// </summary>
    public class ManualTimer
    {
        private readonly bool mIsOneShot;
        private readonly object mLock = new object();
        private Timer mTimer;
        private WorkItem mWork;

        public ManualTimer(bool isOneShot)
        {
            mIsOneShot = isOneShot;
        }

        public void Start(WorkItem work, int interval, bool isExecuteNow)
        {
            lock (mLock)
            {
                mTimer?.Dispose();
                mWork = work;
                Timer timer = null;
                timer = new Timer(_ => Tick(timer, work), null, Timeout.Infinite, Timeout.Infinite);
                mTimer = timer;
                timer.Change(isExecuteNow ? 0 : interval, mIsOneShot ? Timeout.Infinite : interval);
            }
        }

        private void Tick(Timer timer, WorkItem work)
        {
            if (!Monitor.TryEnter(work))
            {
                return;
            }
            try
            {
                lock (mLock)
                {
                    if (mTimer != timer)
                    {
                        return;
                    }
                }
                work.Run();
            }
            finally
            {
                Monitor.Exit(work);
            }
        }

        /// <summary>
        /// Stops the ticks; with isCancelWork the work item's cancel handler is raised.
        /// </summary>
        public void Stop(bool isCancelWork = false)
        {
            WorkItem work;
            lock (mLock)
            {
                mTimer?.Dispose();
                mTimer = null;
                work = mWork;
                mWork = null;
            }
            if (isCancelWork && work != null)
            {
                work.Cancel(null);
            }
        }
    }
}
