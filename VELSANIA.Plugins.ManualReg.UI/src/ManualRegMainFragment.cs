using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

using Common.Helper;

using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.Plugins.ManualReg.Core.Controller;
using VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegDetail;
using VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegKeyValue;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Resources.Strings;

namespace VELSANIA.Plugins.ManualReg.UI
{
	/// <summary>
	/// The ManualReg screen: a page per location with its read-only values and its registered key
	/// values, the location's name above the pages and the time of the last update below. The
	/// right menu chooses the read-only keys, fetches again and jumps to a location.
	/// </summary>
	public class ManualRegMainFragment : BaseFragment, ViewPager.IOnPageChangeListener
	{
		/// <summary>The keys under which a location's read-only values join its cells.</summary>
		const string READ_ONLY_CELL_KEY = "ReadOnly";

		IManualRegDetailController mController;

		ViewPager mPager;
		TextView mTitleIndicator;
		ProgressBar mProgressBar;
		TextView mLastUpdated;

		List<ManualRegRowData> mLocations = new List<ManualRegRowData>();
		int mCurrentPosition;

		/// <summary>
		/// Set while the error alert is open, so a poll failing again does not stack another.
		/// </summary>
		bool mIsMsgBoxShowed;

		public event Action<List<ManualRegRowData>> OnLocationsLoaded;

		public event Action<int> OnLocationsChanged;

		public ManualRegMainFragment()
		{
			HasLeftMenu = true;
			HasRightMenu = true;
			HasTitle = true;
			TitleBarTitle = ManualRegStrings.ManualRegMainView_PageTitle;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			mController = new ManualRegDetailController();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.manualreg_main_view);

			mPager = view.FindViewById<ViewPager>(Resource.Id.ManualReg_Pager);
			mPager.AddOnPageChangeListener(this);
			mTitleIndicator = view.FindViewById<TextView>(Resource.Id.ManualReg_TitleIndicator);
			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ManualReg_ProgressBar);
			mLastUpdated = view.FindViewById<TextView>(Resource.Id.ManualReg_Lbl_LastUpdated);

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			mController.OnManualRegDataLoading += HandleOnManualRegDataLoading;
			mController.OnManualRegData += HandleOnManualRegData;

			// The poll only starts at the session's next DataLoaded, so the screen fetches once on
			// its own each time it comes back.
			mController.StartDataPoll();
			mController.GetData(true);
		}

		public override void OnPause()
		{
			base.OnPause();

			mController.StopDataPoll();
			mController.CancelRequests();

			mController.OnManualRegDataLoading -= HandleOnManualRegDataLoading;
			mController.OnManualRegData -= HandleOnManualRegData;
		}

		public override AndroidX.Fragment.App.Fragment GetRightMenuFragment()
		{
			var rightMenu = new ManualRegMainRightMenuFragment(this);
			rightMenu.RightMenuSelectKeyValuesTapped += HandleRightMenuSelectKeyValuesTapped;
			return rightMenu;
		}

		/// <summary>The right menu's Refresh.</summary>
		public void ManualLoadManualRegData()
		{
			mController.GetData(true);
		}

		public void JumpToPage(int position)
		{
			mPager.SetCurrentItem(position, false);
		}

		public void OpenEditFragment(string keyValueGuid, string keyInfoDisplayName)
		{
			ParentActivity.SwitchContent(new ManualRegEditFragment(keyValueGuid, keyInfoDisplayName), BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
		}

		/// <summary>
		/// Asks which of the two read-only slots to change, then opens the key infos to fill it
		/// with.
		/// </summary>
		void HandleRightMenuSelectKeyValuesTapped(int locationPosition)
		{
			var subscriber = (IKeyInfoSubscriber)PluginsHost.Plugins[ManualRegUIPlugin.NAME];
			var controller = (ManualRegKeyValueEditorController)subscriber.GetKeyInfoController();

			var list = new ListView(Activity);
			list.Adapter = new ArrayAdapter<string>(Activity, Resource.Layout.setting_list_row_twoline, Resource.Id.setting_row_text1, controller.GetKeyInfoNames());
			var dialog = ParentActivity.CreateAlert(KeyValuesStrings.RightMenu_Option_SelectKeyValues, null, null, null, Strings.App_Dialog_Cancel);
			dialog.MyView = list;
			list.ItemClick += (sender, e) =>
			{
				ParentActivity.DismissAlertDialog(dialog);
				controller.CurrentKeyValue = (KeyValueSelection)e.Position;
				ParentActivity.SwitchContent(new KeyInfosSelectFragment(controller), BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
			};
			ParentActivity.ShowAlert(dialog);
		}

		void HandleOnManualRegDataLoading(object sender)
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mProgressBar.Visibility = ViewStates.Visible;
				}
			});
		}

		/// <summary>
		/// A failed fetch still brings the values stored before, so the pages show them and an
		/// alert tells that the server could not be reached.
		/// </summary>
		void HandleOnManualRegData(object sender, ManualRegEventArgs args)
		{
			var locations = args.ManualRegTableData.VisibleRows.Cast<ManualRegRowData>().ToList();
			foreach (var location in locations)
			{
				// The read-only values come first on the page: their indexes count up to -1.
				var readOnly = args.ReadOnlyData.Where(r => r.LocationGuid == location.LocationId).ToList();
				for (int i = 0; i < readOnly.Count; i++)
				{
					location.Cells[READ_ONLY_CELL_KEY + i] = new ManualRegCellData
					{
						Index = i - readOnly.Count,
						KeyInfoDisplayName = readOnly[i].Name,
						Text = readOnly[i].Value,
						ReadOnly = true
					};
				}
			}
			var lastUpdated = mController.GetLastUpdatedTimestamp();

			RunOnUiThread(() =>
			{
				if (!IsResumed)
				{
					return;
				}

				mProgressBar.Visibility = ViewStates.Gone;
				mLastUpdated.Text = lastUpdated == DateTimeOffset.MinValue ? string.Empty : DateTimeHelper.ParseToDateTimeString(lastUpdated.DateTime, true);

				mLocations = locations;
				mPager.Adapter = new ManualRegMainPagerAdapter(this, locations);
				mCurrentPosition = Math.Max(0, Math.Min(mCurrentPosition, locations.Count - 1));
				JumpToPage(mCurrentPosition);
				ShowTitle();

				OnLocationsLoaded?.Invoke(locations);
				OnLocationsChanged?.Invoke(mCurrentPosition);

				if (args.HasError && !mIsMsgBoxShowed)
				{
					mIsMsgBoxShowed = true;
					EventHandler<DialogClickEventArgs> handler = (s, e) => mIsMsgBoxShowed = false;
					ParentActivity.CreateAndShowAlert(ManualRegStrings.ManualRegDetail_Error_TitleText, ManualRegStrings.ManualReg_UnableToConnect_Text, Strings.App_Dialog_Ok, handler);
				}
			});
		}

		void ShowTitle()
		{
			mTitleIndicator.Text = mCurrentPosition < mLocations.Count ? mLocations[mCurrentPosition].LocationFullName : string.Empty;
		}

		#region ViewPager.IOnPageChangeListener

		public void OnPageScrollStateChanged(int state)
		{
		}

		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}

		public void OnPageSelected(int position)
		{
			mCurrentPosition = position;
			ShowTitle();
			OnLocationsChanged?.Invoke(position);
		}

		#endregion

		/// <summary>A ManualRegMainPageView per location.</summary>
		class ManualRegMainPagerAdapter : PagerAdapter
		{
			ManualRegMainFragment mParent;
			List<ManualRegRowData> mLocations;

			public ManualRegMainPagerAdapter(ManualRegMainFragment parent, List<ManualRegRowData> locations)
			{
				mParent = parent;
				mLocations = locations;
			}

			public override int Count
			{
				get { return mLocations.Count; }
			}

			public override bool IsViewFromObject(View view, Java.Lang.Object @object)
			{
				return view == @object;
			}

			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				var page = new ManualRegMainPageView(container.Context, null);
				page.InitDetailData(mParent, mLocations[position]);
				container.AddView(page);
				return page;
			}

			public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
			{
				var page = (ManualRegMainPageView)@object;
				page.Unload();
				container.RemoveView(page);
			}
		}
	}
}
