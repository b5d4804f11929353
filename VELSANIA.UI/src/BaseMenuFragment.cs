/*
 * A fragment base class that records the thread its OnCreate runs on and uses that to decide
 * whether work can run at once or must be posted through a Handler. It also resolves the hosting
 * activity, looking through a parent fragment when there is one.
 */
using System;
using System.Threading;

using Android.OS;
using AndroidX.Fragment.App;

using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
	public abstract class BaseMenuFragment : Fragment
	{		
		private Thread mUiThread;

        /// <summary>
        /// The parameterless Handler binds to the looper of the thread that constructs the
        /// fragment, and Post queues work on that looper.
        /// </summary>
        private Handler mHandler = new Handler ();

                             

		public override void OnCreate (Bundle savedInstanceState)
		{				
			base.OnCreate (savedInstanceState);
			mUiThread = Thread.CurrentThread;
		}

		/// <summary>
		/// Runs the action inline only on the thread recorded in OnCreate. Before OnCreate that
		/// field is null, so every call is posted.
		/// </summary>
		public void RunOnUiThread(Action action)
		{
			if (Thread.CurrentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action();
			}
		}

		public void RunOnUiThread(Java.Lang.IRunnable action)
		{
			if (Thread.CurrentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action.Run();
			}
		}

		/// <summary>
		/// A nested fragment takes its activity from the parent fragment. The cast throws if the
		/// activity is not a BaseActivity.
		/// </summary>
		public BaseActivity ParentActivity
		{
			get
			{
				if(this.ParentFragment != null)
				{
					return (BaseActivity)ParentFragment.Activity;
				}
				
				return (BaseActivity)this.Activity;
			}
		}

	}
}
