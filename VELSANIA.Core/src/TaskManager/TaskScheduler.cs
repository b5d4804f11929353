using System;
using System.Collections.Generic;

namespace VELSANIA.Core.TaskManager
{
    /// <summary>The app's long-running background tasks, one of each kind, made when first asked for.</summary>
    public class TaskScheduler
    {
        private readonly Dictionary<Type, object> mTasks = new Dictionary<Type, object>();

        public T GetTask<T>(Func<T> create)
        {
            lock (mTasks)
            {
                object task;
                if (!mTasks.TryGetValue(typeof(T), out task))
                {
                    task = create();
                    mTasks[typeof(T)] = task;
                }
                return (T)task;
            }
        }
    }
}
