/*
 * Builds a wizard page: the fragment's own view, made through DefaultFragmentViewWrapper, sits
 * inside a wizard layout above a footer with Previous and Next buttons. The buttons forward clicks
 * to the fragment, and the fragment's CanPrevious and CanNext change events keep their enabled
 * state in sync.
 */
using System;

using Android.Views;
using Android.OS;
using Android.Widget;

using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
	public class WizardFragmentViewWrapper : IFragmentViewWrapper
	{
		private BaseFragment mFragment;
		private IFragmentViewWrapper mBaseFragmentViewWrapper;

		private Button mBtnNext;
		private Button mBtnPrevious;

		public WizardFragmentViewWrapper(BaseFragment fragment)
		{
			mFragment = fragment;
			// The handlers are attached in the constructor, before any view exists, so the null
			// checks skip updates until CreateView has found the buttons.
			mFragment.CanNextChanged += ()=>{
				if(mBtnNext != null)
				{
					mBtnNext.Enabled = mFragment.CanNext;
				}
			};

			mFragment.CanPreviousChanged += ()=>{
				if(mBtnPrevious != null)
				{
					mBtnPrevious.Enabled = mFragment.CanPrevious;
				}
			};

			mBaseFragmentViewWrapper = new DefaultFragmentViewWrapper(mFragment);
		}

		/// <summary>
		/// Each call reassigns the button fields to the new view and reads their enabled state from
		/// the fragment right away, so the buttons match even if no change event fired earlier.
		/// </summary>
		public virtual View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
		{         			
            RelativeLayout view = (RelativeLayout) inflater.Inflate(Resource.Layout.wizard_wrapper_view, null);

			
            View childView = mBaseFragmentViewWrapper.CreateView(inflater, viewGroup, bundle, resId);
			RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);

			mBtnPrevious = view.FindViewById<Button>(Resource.Id.wizard_btn_previous);
			mBtnPrevious.Text = Strings.Wizard_Previous;
			mBtnPrevious.Click += (object sender, EventArgs e)=>{
				mFragment.PreviousClicked();
			};
			mBtnPrevious.Enabled = mFragment.CanPrevious;

			mBtnNext = view.FindViewById<Button>(Resource.Id.wizard_btn_next);
            mBtnNext.Text = Strings.Wizard_Next;
			mBtnNext.Click += (object sender, EventArgs e)=>{
				mFragment.NextClicked();
			};
			mBtnNext.Enabled = mFragment.CanNext;

			TextView txtProgress = view.FindViewById<TextView>(Resource.Id.wizard_progress);
			txtProgress.Text = Strings.Wizard_Progress;

			// The content is placed above the footer with full width and wrap-content height, so
			// the buttons stay visible below it.
			param.AddRule(LayoutRules.Above, Resource.Id.wizard_footer);
			view.AddView(childView, param);

			return view;
		}

	}
}
