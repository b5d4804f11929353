// Stand-in for AndroidX Fragment, Lifecycle and Activity.Result: fragments get Android's lifecycle
// calls in Android's order as their activity moves; FragmentManager runs transactions on the next
// main-loop turn (or at once through ExecutePendingTransactions / PopBackStackImmediate) and keeps the
// back stack (a fragment kept there gets its EditTexts' text and CompoundButtons' checks back with
// its next view); a DialogFragment shows its dialog while started; a permission request gets the user's answer (AndroidX.Core.Content.ContextCompat).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Lifecycle;

namespace AndroidX.Lifecycle
{
    /// <summary>
    /// The interface is empty in this stub, unlike AndroidX, whose ILifecycleOwner exposes a
    /// Lifecycle that callers can observe.
    /// </summary>
    public interface ILifecycleOwner { }
}

namespace AndroidX.Activity.Result
{
    public interface IActivityResultCallback
    {
        void OnActivityResult(Java.Lang.Object result);
    }

    public class ActivityResultLauncher : Java.Lang.Object
    {
        readonly ActivityResultContracts.RequestMultiplePermissions mContract;
        readonly IActivityResultCallback mCallback;

        internal ActivityResultLauncher(ActivityResultContracts.RequestMultiplePermissions contract, IActivityResultCallback callback)
        {
            mContract = contract;
            mCallback = callback;
        }

        // The result arrives on a later main-loop turn, as when the system screen returns.
        public void Launch(Java.Lang.Object input)
        {
            var result = mContract.Answer(input);
            Looper.Post(() => mCallback.OnActivityResult(result));
        }
    }
}

namespace AndroidX.Activity.Result.Contract
{
    public static class ActivityResultContracts
    {
        // Each requested permission is answered by the user.
        public class RequestMultiplePermissions : Java.Lang.Object
        {
            internal Java.Lang.Object Answer(Java.Lang.Object input)
            {
                var result = new JavaDictionary();
                if ((input as Java.Lang.ValueObject)?.Value is string[] permissions)
                    foreach (var permission in permissions)
                        result[permission] = AndroidX.Core.Content.ContextCompat.Answer(permission);
                return result;
            }
        }
    }
}

namespace AndroidX.Fragment.App
{
    public interface IFragmentResultListener
    {
        void OnFragmentResult(string requestKey, Bundle result);
    }

    public class Fragment : Java.Lang.Object, ILifecycleOwner
    {
        internal const int Initializing = 0, Created = 1, ViewCreated = 2, Started = 3, Resumed = 4;

        internal int State;
        internal FragmentManager Manager;
        internal int ContainerId;
        internal string FragmentTag;
        internal bool Added;
        Dictionary<int, object> mSavedViewState;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) { }

        public FragmentActivity Activity => Manager?.Host;
        public Context Context => Activity;
        public Resources Resources => (Context ?? Android.App.Application.Context).Resources;
        /// <summary>
        /// This is always null in this stub, unlike AndroidX, which returns the hosting fragment
        /// for a fragment added through a child fragment manager.
        /// </summary>
        public Fragment ParentFragment => null;
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ParentFragmentManager => Manager ?? throw new InvalidOperationException("Fragment " + GetType().Name + " not associated with a fragment manager.");
        public View View { get; private set; }
        public Bundle Arguments { get; set; }
        public string Tag => FragmentTag;
        public int Id => ContainerId;
        public bool IsAdded => Manager != null && Added;
        public bool IsResumed => State >= Resumed;
        public bool IsVisible => IsAdded && View != null && View.Visibility == ViewStates.Visible;

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        // Answered by the user at once; the result reaches the fragment on the next main-loop turn.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => AndroidX.Core.Content.ContextCompat.Answer(p) ? Permission.Granted : Permission.Denied).ToArray();
            Looper.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public ActivityResultLauncher RegisterForActivityResult(ActivityResultContracts.RequestMultiplePermissions contract, IActivityResultCallback callback) =>
            new ActivityResultLauncher(contract, callback);

        // Moves the fragment one step at a time, setting the state before each callback as AndroidX does.
        internal void MoveToState(int target)
        {
            while (State < target)
            {
                State++;
                switch (State)
                {
                    // Saved instance state is always null in this stub, unlike AndroidX, which
                    // passes the saved Bundle to OnCreate, OnViewCreated and OnActivityCreated
                    // when a fragment is recreated.
                    case Created: OnAttach(Activity); OnCreate(null); break;
                    case ViewCreated: CreateView(); break;
                    case Started: OnStart(); break;
                    case Resumed: OnResume(); break;
                }
            }
            while (State > target)
            {
                State--;
                switch (State)
                {
                    case Started: OnPause(); break;
                    case ViewCreated: OnStop(); break;
                    case Created: DestroyView(target >= Created); break;
                    case Initializing: mSavedViewState = null; OnDestroy(); OnDetach(); break;
                }
            }
        }

        void CreateView()
        {
            ViewGroup container = null;
            if (ContainerId != 0)
            {
                container = Activity.FindViewById(ContainerId) as ViewGroup;
                if (container == null)
                    throw new Java.Lang.IllegalArgumentException("No view found for id " + ContainerId + " (" + Android.Runtime.ResourceIdManager.NameOf(ContainerId) + ") for fragment " + GetType().Name);
            }
            BeforeCreateView();
            View = OnCreateView(LayoutInflater.From(Activity), container, null);
            if (View != null)
            {
                PlaceView(View, container);
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            if (View != null && mSavedViewState != null)
                RestoreViewState(View, mSavedViewState);
            mSavedViewState = null;
        }

        // A fragment that stays in its manager keeps its views' own state for the next view, as Android does.
        void DestroyView(bool keep)
        {
            if (keep && View != null)
                SaveViewState(View, mSavedViewState = new Dictionary<int, object>());
            OnDestroyView();
            (View?.Parent as ViewGroup)?.RemoveView(View);
            View = null;
        }

        // An EditText keeps its text and a CompoundButton its check, by id; a list's rows keep nothing.
        static void SaveViewState(View view, Dictionary<int, object> state)
        {
            if (view.Id != View.NoId && view is CompoundButton button)
                state[view.Id] = button.Checked;
            else if (view.Id != View.NoId && view is EditText edit)
                state[view.Id] = edit.Text;
            foreach (var child in SavedChildren(view))
                SaveViewState(child, state);
        }

        static void RestoreViewState(View view, Dictionary<int, object> state)
        {
            if (state.TryGetValue(view.Id, out var value) && view is CompoundButton button)
                button.Checked = (bool)value;
            else if (state.TryGetValue(view.Id, out value) && view is EditText edit)
                edit.Text = (string)value;
            foreach (var child in SavedChildren(view))
                RestoreViewState(child, state);
        }

        static List<View> SavedChildren(View view) =>
            view is ViewGroup group && !(view is AdapterView) && !(view is AndroidX.RecyclerView.Widget.RecyclerView) ? group.Children.ToList() : new List<View>();

        internal virtual void BeforeCreateView() { }
        internal virtual void PlaceView(View view, ViewGroup container) => container?.AddView(view);
    }

    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        bool mDismissed, mViewDestroyed;
        internal int BackStackId = -1;

        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        /// <summary>
        /// Setting this changes only dialogs created later in this stub, unlike AndroidX, where
        /// setting it also updates a dialog that already exists.
        /// </summary>
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;

        /// <summary>
        /// Style and theme are ignored in this stub, unlike AndroidX, which applies them to the
        /// dialog it creates.
        /// </summary>
        public void SetStyle(int style, int theme) { }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual void Show(FragmentManager manager, string tag)
        {
            mDismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            mDismissed = false;
            // As on Android, the fragment belongs to the manager as soon as the add is queued, so a
            // dismiss before the add has run removes it again.
            Manager = transaction.Manager;
            transaction.Add(this, tag);
            BackStackId = transaction.Commit();
            return BackStackId;
        }

        public virtual void Dismiss() => DismissInternal(false);

        public virtual void OnCancel(IDialogInterface dialog) { }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!mViewDestroyed)
                DismissInternal(true);
        }

        void DismissInternal(bool fromOnDismiss)
        {
            if (mDismissed)
                return;
            mDismissed = true;
            if (Dialog != null)
            {
                Dialog.SetOnDismissListener(null);
                Dialog.Dismiss();
                if (!fromOnDismiss)
                    OnDismiss(Dialog);
            }
            mViewDestroyed = true;
            // As on Android, a dialog never given to a fragment manager throws here.
            if (BackStackId >= 0)
            {
                ParentFragmentManager.PopBackStack(BackStackId);
                BackStackId = -1;
            }
            else
                ParentFragmentManager.BeginTransaction().Remove(this).Commit();
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null)
            {
                mViewDestroyed = false;
                Dialog.Show();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            Dialog?.Hide();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog == null)
                return;
            mViewDestroyed = true;
            Dialog.SetOnDismissListener(null);
            Dialog.Dismiss();
            if (!mDismissed)
                OnDismiss(Dialog);
            Dialog = null;
        }

        internal override void BeforeCreateView()
        {
            if (!ShowsDialog)
                return;
            mViewDestroyed = false;
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
        }

        internal override void PlaceView(View view, ViewGroup container)
        {
            if (Dialog != null)
                Dialog.SetContentView(view);
            else
                base.PlaceView(view, container);
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { SupportFragmentManager = new FragmentManager(this); }

        public FragmentManager SupportFragmentManager { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.Created);
        }

        protected override void OnStart()
        {
            SupportFragmentManager.DispatchState(Fragment.ViewCreated);
            SupportFragmentManager.ExecutePendingTransactions();
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            SupportFragmentManager.ExecutePendingTransactions();
            SupportFragmentManager.DispatchState(Fragment.Resumed);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SupportFragmentManager.DispatchState(Fragment.ViewCreated);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SupportFragmentManager.DispatchState(Fragment.Initializing);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Each fragment writes into a fresh Bundle that is then dropped in this stub, unlike
            // AndroidX, which keeps each fragment's saved state with the activity's state.
            foreach (var fragment in SupportFragmentManager.Fragments)
                fragment.OnSaveInstanceState(new Bundle());
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            foreach (var fragment in SupportFragmentManager.Fragments)
                fragment.OnConfigurationChanged(newConfig);
        }

        // The back stack is popped first; with an empty back stack the activity finishes.
        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Host;
        int mState, mNextBackStackId;
        bool mExecPosted;
        readonly List<Fragment> mAdded = new List<Fragment>();
        readonly List<Fragment> mActive = new List<Fragment>();
        readonly List<(int Id, List<(bool Add, Fragment Fragment)> Ops)> mBackStack = new List<(int, List<(bool, Fragment)>)>();
        readonly List<Action> mPending = new List<Action>();
        readonly Dictionary<string, IFragmentResultListener> mResultListeners = new Dictionary<string, IFragmentResultListener>();
        readonly Dictionary<string, Bundle> mResults = new Dictionary<string, Bundle>();

        internal FragmentManager(FragmentActivity host) { Host = host; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public int BackStackEntryCount => mBackStack.Count;
        public IList<Fragment> Fragments => mAdded.ToList();

        public Fragment FindFragmentByTag(string tag) =>
            tag == null ? null : mAdded.LastOrDefault(f => f.FragmentTag == tag) ?? mActive.LastOrDefault(f => f.FragmentTag == tag);

        /// <summary>
        /// The fragment object itself goes into the bundle in this stub, unlike AndroidX, which
        /// stores a string key for the fragment and throws for a fragment that is not in this
        /// manager.
        /// </summary>
        public void PutFragment(Bundle bundle, string key, Fragment fragment) => bundle.PutObject(key, fragment);
        public Fragment GetFragment(Bundle bundle, string key) => bundle.GetObject(key) as Fragment;

        public void PopBackStack() => Enqueue(() => Pop(null));
        internal void PopBackStack(int id) => Enqueue(() => Pop(id));

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            return Pop(null);
        }

        public bool ExecutePendingTransactions()
        {
            bool any = false;
            while (mPending.Count > 0)
            {
                var next = mPending[0];
                mPending.RemoveAt(0);
                next();
                any = true;
            }
            return any;
        }

        // A result goes to the listener for its key, or waits for one to be set.
        public void SetFragmentResult(string requestKey, Bundle result)
        {
            if (mResultListeners.TryGetValue(requestKey, out var listener))
                listener.OnFragmentResult(requestKey, result);
            else
                mResults[requestKey] = result;
        }

        /// <summary>
        /// The lifecycle owner is ignored in this stub, so results are delivered at once and
        /// listeners are never removed. AndroidX, in contrast, delivers a result only while the
        /// owner is at least started, and clears the listener when the owner is destroyed.
        /// </summary>
        public void SetFragmentResultListener(string requestKey, ILifecycleOwner lifecycleOwner, IFragmentResultListener listener)
        {
            mResultListeners[requestKey] = listener;
            if (mResults.Remove(requestKey, out var result))
                listener.OnFragmentResult(requestKey, result);
        }

        internal int Commit(FragmentTransaction transaction)
        {
            int id = transaction.ToBackStack ? mNextBackStackId++ : -1;
            Enqueue(() => Execute(transaction, id));
            return id;
        }

        internal void Enqueue(Action action)
        {
            mPending.Add(action);
            if (mExecPosted)
                return;
            mExecPosted = true;
            Looper.Post(() => { mExecPosted = false; ExecutePendingTransactions(); });
        }

        internal void Execute(FragmentTransaction transaction, int backStackId)
        {
            var ops = new List<(bool Add, Fragment Fragment)>();
            foreach (var (cmd, containerId, fragment, tag) in transaction.Ops)
            {
                if (cmd == FragmentTransaction.Cmd.Remove)
                {
                    ops.Add((false, fragment));
                    RemoveFragment(fragment, backStackId >= 0);
                    continue;
                }
                if (cmd == FragmentTransaction.Cmd.Replace)
                    foreach (var old in mAdded.Where(f => f.ContainerId == containerId && f != fragment).ToList())
                    {
                        ops.Add((false, old));
                        RemoveFragment(old, backStackId >= 0);
                    }
                fragment.ContainerId = containerId;
                fragment.FragmentTag = tag ?? fragment.FragmentTag;
                ops.Add((true, fragment));
                AddFragment(fragment);
            }
            if (backStackId >= 0)
                mBackStack.Add((backStackId, ops));
        }

        void AddFragment(Fragment fragment)
        {
            if (mAdded.Contains(fragment))
                throw new InvalidOperationException("Fragment already added: " + fragment.GetType().Name);
            fragment.Manager = this;
            fragment.Added = true;
            mAdded.Add(fragment);
            if (!mActive.Contains(fragment))
                mActive.Add(fragment);
            fragment.MoveToState(mState);
        }

        // A fragment removed by a back-stack transaction keeps its instance (only its view goes).
        void RemoveFragment(Fragment fragment, bool keep)
        {
            if (!mAdded.Remove(fragment))
                return;
            fragment.Added = false;
            fragment.MoveToState(keep ? Math.Min(mState, Fragment.Created) : Fragment.Initializing);
            if (keep)
                return;
            mActive.Remove(fragment);
            fragment.Manager = null;
        }

        // Pops the top entry, or every entry down to and including the one with the given id.
        bool Pop(int? id)
        {
            int index = id == null ? mBackStack.Count - 1 : mBackStack.FindIndex(r => r.Id == id);
            if (index < 0)
                return false;
            for (int i = mBackStack.Count - 1; i >= index; i--)
            {
                var ops = mBackStack[i].Ops;
                mBackStack.RemoveAt(i);
                for (int j = ops.Count - 1; j >= 0; j--)
                {
                    if (ops[j].Add)
                        RemoveFragment(ops[j].Fragment, false);
                    else
                        AddFragment(ops[j].Fragment);
                }
            }
            return true;
        }

        internal void DispatchState(int state)
        {
            mState = state;
            foreach (var fragment in mActive.ToList())
                fragment.MoveToState(fragment.Added ? state : Math.Min(state, Fragment.Created));
            if (state == Fragment.Initializing)
                mActive.Clear();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal enum Cmd { Add, Replace, Remove }

        readonly FragmentManager mManager;
        internal readonly List<(Cmd Cmd, int ContainerId, Fragment Fragment, string Tag)> Ops = new List<(Cmd, int, Fragment, string)>();
        internal bool ToBackStack;

        internal FragmentTransaction(FragmentManager manager) { mManager = manager; }

        internal FragmentManager Manager => mManager;

        FragmentTransaction Op(Cmd cmd, int containerViewId, Fragment fragment, string tag)
        {
            Ops.Add((cmd, containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(Cmd.Add, containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(Cmd.Add, containerViewId, fragment, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Op(Cmd.Add, 0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(Cmd.Replace, containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(Cmd.Replace, containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op(Cmd.Remove, 0, fragment, null);

        /// <summary>
        /// The name is dropped in this stub, unlike AndroidX, which records it on the back-stack
        /// entry so that it can be popped by name.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name)
        {
            ToBackStack = true;
            return this;
        }

        public int Commit() => mManager.Commit(this);
        /// <summary>
        /// This is identical to Commit in this stub, because Commit here never throws after the
        /// activity's state is saved, unlike AndroidX, where Commit does.
        /// </summary>
        public int CommitAllowingStateLoss() => mManager.Commit(this);
    }
}
