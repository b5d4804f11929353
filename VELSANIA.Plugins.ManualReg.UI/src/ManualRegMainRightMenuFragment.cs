/*
 * Builds the right sliding menu for manual registration from three sections: a "select key values"
 * option, a refresh option, and a list of location toggle rows. The parent fragment pushes data in
 * through its OnLocationsLoaded and OnLocationsChanged events, which the constructor subscribes to
 * and OnDestroy removes. The Locations setter rebuilds the location rows, and the
 * CurrentLocationPosition setter moves the check mark. Clicking a row raises
 * RightMenuSelectKeyValuesTapped, reloads the parent's data, or makes the parent jump to a page,
 * and each of these then closes the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.RightMenu;
using VELSANIA.Plugins.ManualReg.Core.Model;

using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;

namespace VELSANIA.Plugins.ManualReg.UI
{
	/// <summary>
	/// These values are the view type ids returned by GetHeaderViewType and GetItemViewType in the
	/// nested row item classes.
	/// </summary>
	public enum ManualRegDetailRightMenuViewType
	{
		Header,
		MenuRow,
		MenuToggleRow,
		MenuLocationRow
	}

	class ManualRegMainRightMenuFragment : BaseRightMenuFragment<ManualRegDetailRightMenuViewType>
	{
		#region Members

		ManualRegMainFragment mParent;
		RightMenuRowInfo<Options> mSelectKeyValuesRow;
		ManualRegDetailRightMenuLocationRowItem mLocationList;

		List<ManualRegRowData> mLocations; // All locations

		/// <summary>
		/// The field starts at 0, so the first location is checked as soon as rows are built.
		/// </summary>
		int mCurrentLocationPosition;

		#endregion

		#region Properties

		public List<ManualRegRowData> Locations
		{
			get { return mLocations; }
			set
			{
				// This compares references, so assigning the same list instance again skips the
				// rebuild even if its contents have changed.
				if (mLocations != value)
				{
					mLocations = value;

					UpdateLocations();
					NotifyDataSetChanged();
				}
			}
		}

		public int CurrentLocationPosition
		{
			get { return mCurrentLocationPosition; }
			set
			{
				if (mCurrentLocationPosition != value)
				{
					// The old row is unchecked only when the old index lies inside the list. For
					// example, moving from 3 to 1 with 2 locations skips the uncheck and checks
					// row 1.
					if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations != null && mLocations.Count > mCurrentLocationPosition)
					{
						mLocationList.GetItem(mCurrentLocationPosition).IsChecked = false;
					}

					mCurrentLocationPosition = value;

					if (mLocationList != null && mCurrentLocationPosition >= 0 && mLocations != null && mLocations.Count > mCurrentLocationPosition)
					{
						mLocationList.GetItem(mCurrentLocationPosition).IsChecked = true;
					}

					NotifyDataSetChanged();
				}
			}
		}

		#endregion

		public event Action<int> RightMenuSelectKeyValuesTapped;

		#region Constructor

		/// <summary>
		/// With this constructor mParent stays null, so no location events arrive, and OnDestroy
		/// skips the unsubscribe.
		/// </summary>
		public ManualRegMainRightMenuFragment()
		{}

		public ManualRegMainRightMenuFragment(ManualRegMainFragment parent)
		{
			mParent = parent;
			mParent.OnLocationsLoaded += HandleOnLocationsLoaded;
			mParent.OnLocationsChanged += HandleOnLocationsChanged;
		}

		#endregion

		/// <summary>
		/// The location rows come after both option sections, and the fixed offset in
		/// HandleLocationRowClicked depends on this order.
		/// </summary>
		protected override void InitializeOptionsMenu()
		{
			ManualRegDetailRightMenuNormalRowItem options = new ManualRegDetailRightMenuNormalRowItem();
			options.Header = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Header_Options;
			options.Items = CreateOptionsMenu().ToList();
			options.RowClicked += HandleRowClicked;
			ManualRegDetailRightMenuNormalRowItem options2 = new ManualRegDetailRightMenuNormalRowItem();
			options2.Header = null;
			options2.Items = CreateOptionsMenu2().ToList();
			options2.RowClicked += HandleRowClicked;

			// This is kept in a field so that UpdateLocations and the CurrentLocationPosition
			// setter can change its rows later.
			mLocationList = new ManualRegDetailRightMenuLocationRowItem();
			mLocationList.Header = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Header_Locations;
			mLocationList.Items = CreateLocationMenu().ToList();
			mLocationList.RowClicked += HandleLocationRowClicked;

			List<IListItem> items = new List<IListItem>();
			items.Add(options);
			items.Add(options2);
			items.Add(mLocationList);
			ListItems = items;
		}

		IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
		{
			// This is an iterator, so the field is assigned only when ToList enumerates it in
			// InitializeOptionsMenu.
			mSelectKeyValuesRow = new RightMenuRowInfo<Options>(Resource.Drawable.ic_menu_keyvalues_select, VELSANIA.Core.Resources.Strings.Strings.RightMenu_KeyInfo_Option_SelectKV)
			{
				Text = KeyValuesStrings.RightMenu_Option_SelectKeyValues,
				Value = Options.SelectKeyValues
			};

			yield return mSelectKeyValuesRow;
		}

		IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu2()
		{
			yield return new RightMenuRowInfo<Options>(Resource.Drawable.ic_menu_refresh, VELSANIA.Core.Resources.Strings.Strings.RightMenu_Option_Refresh)
			{
				Value = Options.Refresh
			};
		}

		/// <summary>
		/// Yields one toggle row per location, checked where the index equals
		/// mCurrentLocationPosition. It yields nothing when Locations is null.
		/// </summary>
		IEnumerable<RightMenuRowToggleInfo<ManualRegRowData>> CreateLocationMenu()
		{
			if (Locations != null)
			{
				for (int i = 0; i < Locations.Count; i++)
				{
					var location = Locations[i];
					var isChecked = i == mCurrentLocationPosition;

					yield return new RightMenuRowToggleInfo<ManualRegRowData>()
					{
						LeftIconResId = VELSANIA.UI.Resource.Drawable.GetLocationResourceId(location.LocationType),
						Text = location.LocationFullName,
						IsChecked = isChecked,
						Value = location
					};
				}
			}
		}

		/// <summary>
		/// When Locations is null, the existing rows are left as they are.
		/// </summary>
		void UpdateLocations()
		{
			if (Locations != null)
			{
				mLocationList.Items.Clear();
				mLocationList.Items = CreateLocationMenu().ToList();
			}
		}

		//
		// RightMenu items click events handlers
		//

		void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
		{
			// SelectKeyValues passes the current location index to subscribers, and Refresh asks
			// the parent to reload its data.
			switch (e.RowData.Value)
			{
				case Options.SelectKeyValues:
					RightMenuSelectKeyValuesTapped(mCurrentLocationPosition);
					break;
				case Options.Refresh:
					mParent.ManualLoadManualRegData();
					break;
			}

			// Close RightMenu after handling the event
			((BaseSlidingActivity)VELSANIA.UI.AppState.Instance.CurrentActivity).CloseRightMenu();
		}

		void HandleLocationRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowToggleInfo<ManualRegRowData>> e)
		{
			// Skip 4 items before locations
			var position = e.Position - 4;

			// The field is assigned directly, so the setter's check mark changes and
			// NotifyDataSetChanged do not run here. A later set to the same value is also skipped
			// by the setter's != test.
			mParent.JumpToPage(position);
			mCurrentLocationPosition = position;

			// Close RightMenu after handling the event
			((BaseSlidingActivity)VELSANIA.UI.AppState.Instance.CurrentActivity).CloseRightMenu();
		}

		/// <summary>
		/// This goes through the property so that the check mark moves and the list is redrawn.
		/// </summary>
		void HandleOnLocationsChanged(int position)
		{
			CurrentLocationPosition = position;
		}


		void HandleOnLocationsLoaded(List<ManualRegRowData> locations)
		{
			Locations = locations;
		}

		/// <summary>
		/// Removing the handlers stops the parent's events from calling into this fragment after it
		/// is destroyed.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			if (mParent != null)
			{
				mParent.OnLocationsLoaded -= HandleOnLocationsLoaded;
				mParent.OnLocationsChanged -= HandleOnLocationsChanged;
			}
		}

		#region Helper Classes

		enum Options
		{
			SelectKeyValues,

			Refresh
		}

		/// <summary>
		/// Returns -1 as the header type and MenuRow for every item.
		/// </summary>
		class ManualRegDetailRightMenuNormalRowItem : RightMenuItem<Options>
		{
			public override int GetHeaderViewType()
			{
				return -1;
			}

			public override int GetItemViewType(int position)
			{
				return (int)ManualRegDetailRightMenuViewType.MenuRow;
			}
		}

		/// <summary>
		/// Location sections use the Header type for their header and MenuLocationRow for each row.
		/// </summary>
		public class ManualRegDetailRightMenuLocationRowItem : RightMenuToggleItem2<ManualRegRowData>
		{

			public override int GetHeaderViewType()
			{
				return (int)ManualRegDetailRightMenuViewType.Header;
			}

			public override int GetItemViewType(int position)
			{
				return (int)ManualRegDetailRightMenuViewType.MenuLocationRow;
			}
		}

		#endregion
	}
}
