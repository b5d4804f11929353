/*
 * Inflates a fragment's layout. Fragments that report a title get their layout wrapped in a black
 * vertical LinearLayout, and the others get the inflated layout as is.
 */
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Graphics;

using VELSANIA.UI.Main;

namespace VELSANIA.UI
{
	public class DefaultFragmentViewWrapper : IFragmentViewWrapper
	{
		
		private BaseFragment mFragment;

		public DefaultFragmentViewWrapper(BaseFragment fragment)
		{
			mFragment = fragment;
		}

		public virtual View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId)
		{        
			if(mFragment.HasTitle)
			{
				LinearLayout view = new LinearLayout (mFragment.Context);
				view.Orientation = Orientation.Vertical;
				view.SetBackgroundColor (Color.Black);

				// Inflating with a null root returns the layout's own root view without attaching
				// it, so the wrapper adds it explicitly.
				View childView = inflater.Inflate (resId, null);
				view.AddView (childView);

				return view;
			}
			else
			{
				return inflater.Inflate(resId, null);
			}
		}



	}
}
