using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;

namespace VELSANIA.UI.Main
{
    /// <summary>
    /// Keeps objects that fragments cannot put in a bundle under ids that do: each id counts its
    /// users, and an object no one uses any more is dropped.
    /// </summary>
    public class FragmentsManagedDataManager
    {
        public const int EMPTY_DATA_ID = 0;

        private readonly Dictionary<int, object> mData = new Dictionary<int, object>();
        private readonly Dictionary<int, int> mUsage = new Dictionary<int, int>();
        private int mLastId;

        public FragmentsManagedDataManager(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Keeps new data and returns its id.</summary>
        public int RegisterUsage(object data)
        {
            lock (mData)
            {
                mData[++mLastId] = data;
                mUsage[mLastId] = 1;
                return mLastId;
            }
        }

        /// <summary>One more user of the data kept under id.</summary>
        public void RegisterUsage(int id)
        {
            lock (mData)
            {
                if (mData.ContainsKey(id))
                {
                    mUsage[id]++;
                }
            }
        }

        public void UpdateData(int id, object data)
        {
            lock (mData)
            {
                mData[id] = data;
                if (!mUsage.ContainsKey(id))
                {
                    mUsage[id] = 1;
                }
            }
        }

        /// <summary>One user less; ids of zero or below are ignored.</summary>
        public void UnregisterUsage(int id)
        {
            lock (mData)
            {
                if (id > 0 && mUsage.ContainsKey(id))
                {
                    mUsage[id]--;
                }
            }
        }

        public object GetData(int id)
        {
            lock (mData)
            {
                object data;
                return mData.TryGetValue(id, out data) ? data : null;
            }
        }

        /// <summary>Drops the data that no one uses.</summary>
        public void RemoveUnusedReferences()
        {
            lock (mData)
            {
                foreach (var id in mUsage.Where(u => u.Value <= 0).Select(u => u.Key).ToList())
                {
                    mUsage.Remove(id);
                    mData.Remove(id);
                }
            }
        }
    }

    /// <summary>
    /// Finds the fragment that listens to another one's events by an id that survives the
    /// recreation of both.
    /// </summary>
    public class FragmentsEventManager
    {
        public static FragmentsEventManager Instance { get; } = new FragmentsEventManager();

        private readonly Dictionary<int, Fragment> mListeners = new Dictionary<int, Fragment>();
        private int mLastId;

        public int RegisterTargetListener(Fragment listener)
        {
            lock (mListeners)
            {
                mListeners[++mLastId] = listener;
                return mLastId;
            }
        }

        /// <summary>Points the id at the listener's new instance.</summary>
        public int RegisterTargetListener(int id, Fragment listener)
        {
            lock (mListeners)
            {
                mListeners[id] = listener;
                return id;
            }
        }

        public void UnregisterTarget(int id)
        {
            lock (mListeners)
            {
                mListeners.Remove(id);
            }
        }

        public object GetListenerFragment(int id)
        {
            lock (mListeners)
            {
                Fragment listener;
                return mListeners.TryGetValue(id, out listener) ? listener : null;
            }
        }
    }
}
