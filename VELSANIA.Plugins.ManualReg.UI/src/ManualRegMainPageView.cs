/*
 * Shows one flip page of the manual registration screen: it inflates the page layout, sets up the
 * ManualRegMainListView for single choice, and fills it from a ManualRegRowData through a new
 * adapter when InitDetailData is called. When scrolling comes to rest, the page raises
 * PageScrollPositionChanged with the top offset first and the index second, which is the same
 * order SetScrollPosition takes to restore it. Clicking a row either clears the selection or asks
 * the parent fragment to open the edit view, and then sets row backgrounds by hand. InitDetailData
 * must run before any click, because the click handler calls mParent.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Common.Util;

using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.UI;
using VELSANIA.UI;

namespace VELSANIA.Plugins.ManualReg.UI
{
	public class ManualRegMainPageView : FrameLayout
	{
		View mView;
		Context mContext;
		ManualRegMainFragment mParent;
		ManualRegRowData mPageData;

		ManualRegMainListView mList;
		ManualRegMainListAdapter mAdapter;

		internal event Action<int, int> PageScrollPositionChanged;

		public ManualRegMainPageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
   		}

		void Initialize(Context context)
		{
			D.LogD("SurveyDetailPageView - Initialize");

			mContext = context;

			mView = LayoutInflater.From(context).Inflate(Resource.Layout.manualreg_main_flip_page, this, true);
			SetClipChildren(true);

			mList = (ManualRegMainListView)FindViewById(Resource.Id.ManualRegMain_List);

			mList.ChoiceMode = ChoiceMode.Single;
			mList.ItemClick += HandleKeyValueItemClick;
			mList.ScrollStateChanged += HandleScrollStateChanged;
		}


		private void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			if (e.ScrollState == ScrollState.Idle && PageScrollPositionChanged != null)
			{
				int top;
				int index = GetListViewScrollPosition(mList, out top);

				PageScrollPositionChanged(top, index);
			}
		}

		public void Unload()
		{
		}

		#region ManualRegMain

		public void InitDetailData(ManualRegMainFragment parent, ManualRegRowData pageData)
		{
			mParent = parent;
			mPageData = pageData;

			mAdapter = new ManualRegMainListAdapter(Context, pageData);
			mList.Adapter = mAdapter;
		}

		/// <summary>
		/// Post queues the call on the view's message queue, so the position is applied after the
		/// current layout work rather than during it.
		/// </summary>
		public void SetScrollPosition(int listTop, int listIndex)
		{
			Post(() =>
			{
				if (mList != null)
				{
					mList.SetSelectionFromTop(listIndex, listTop);
				}
			});
		}

		private void HandleKeyValueItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var pos = e.Position;

			var adapter = (ManualRegMainListAdapter)mList.Adapter;
			var kv = JavaTypeConverter.ToNetObject<ManualRegCellData>(adapter.GetItem(pos));

			// Only rows 0 to 2 whose value type is neither "Historized" nor "None" stay on this
			// page; every other row opens the editor. For example, position 1 of type "Historized"
			// goes to OpenEditFragment.
			if (kv.KeyInfoValueType != "Historized" && kv.KeyInfoValueType != "None" && pos <= 2)
			{
				// Trick to disable button long tapped behavior - behavior is on list level only
				mList.SetItemChecked(-1, true);
				mAdapter.SelectedItemPosition = -1;
			}
			else
			{
				mParent.OpenEditFragment(kv.Guid, kv.KeyInfoDisplayName);
			}

			// Have to do the "selected behavior" on the button level as the list level behavior's not enough
			// to have all items looking consistent
			e.View.SetBackgroundResource(Resource.Drawable.app_list_selector_selected);
			// GetChildAt indexes visible children, so adapter position i is child i less the first
			// visible position; rows 0 to 2 keep their background.
			for (var i = 0; i < adapter.Count; i++)
			{
				var view = mList.GetChildAt(i - mList.FirstVisiblePosition);
				if (view != null && i != pos && i > 2)
				{
					view.SetBackgroundResource(Resource.Drawable.app_list_selector_no_highlight);
				}
			}
		}

		#endregion

		/// <summary>
		/// Gives the first visible adapter position and puts the first child's Top in topOffset.
		/// For example, if row 5 is first and is scrolled up 30 px, it returns 5 with offset -30. A
		/// null list gives -1 for both, and a list with no children gives an offset of 0.
		/// </summary>
		static int GetListViewScrollPosition(ListView listview, out int topOffset)
		{
			topOffset = -1;

			if (listview == null)
			{
				return -1;
			}

			int index = listview.FirstVisiblePosition;
			View v = listview.GetChildAt(0);

			topOffset = (v == null) ? 0 : v.Top;

			return index;
		}
	}
}
