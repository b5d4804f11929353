/*
 * Supplies the right-side menu for a remote-access screen as two list groups. The first is a
 * toggle group holding an Activate row, plus a Mirror row only when showMirror was passed in. The
 * second is a plain row group holding Refresh. A toggle change sets ShowActivate or MirrorEnabled,
 * which refresh the list and raise the matching public event. Refresh calls the parent's
 * ManualRefreshRemoteScreen. Both handlers then close the menu through the current activity, cast
 * to BaseSlidingActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.RightMenu;
using VELSANIA.UI;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
	public enum ServiceAccessRemoteRightMenuViewType
	{
		Header = 0,
		MenuRow = 1,
		MenuToggleRow = 2
	}

	public class ServiceAccessRemoteRightMenuFragment : BaseRightMenuFragment<ServiceAccessRemoteRightMenuViewType>
	{
		/// <summary>
		/// Raised only when ShowActivate actually changes, carrying the new value.
		/// </summary>
		public event Action<bool> RightMenuShowActivateSwitchValueChanged;
		public event Action<bool> RightMenuMirrorSwitchValueChanged;

		/// <summary>
		/// Set only by the three-argument constructor. With the parameterless one it stays null, so
		/// choosing Refresh would throw.
		/// </summary>
		private IRemoteAccessFragment mParent;

		/// <summary>
		/// Both rows are created in InitializeOptionsMenu. mMirrorRow stays null when mShowMirror
		/// is false.
		/// </summary>
		private RightMenuRowToggleInfo<Options> mShowActivateRow;
		private RightMenuRowToggleInfo<Options> mMirrorRow;
		/// <summary>
		/// Holds the initial toggle state and also backs ShowActivate. mShowMirror, by contrast,
		/// only decides whether the Mirror row exists.
		/// </summary>
		private bool mShowActivate;
		private bool mShowMirror;

		//Required
		public ServiceAccessRemoteRightMenuFragment()
		{
		}

		public ServiceAccessRemoteRightMenuFragment(IRemoteAccessFragment parent, bool isShowActivate, bool showMirror)
		{
			mParent = parent;
			mShowActivate = isShowActivate;
			mShowMirror = showMirror;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Each toggle row is built from the current ShowActivate or MirrorEnabled value.
		/// MirrorEnabled starts false whatever showMirror was.
		/// </summary>
		protected override void InitializeOptionsMenu()
		{
			var toggleRows = new List<RightMenuRowToggleInfo<Options>>();
			mShowActivateRow = new RightMenuRowToggleInfo<Options>(Resource.Drawable.ic_service_access_activate, ServiceAccessStrings.ServiceAccess_Remote_Activate, ShowActivate) { Value = Options.Activate };
			toggleRows.Add(mShowActivateRow);
			if (mShowMirror)
			{
				mMirrorRow = new RightMenuRowToggleInfo<Options>(Resource.Drawable.ic_service_access_mirror, ServiceAccessStrings.ServiceAccess_Remote_Mirror, MirrorEnabled) { Value = Options.Mirror };
				toggleRows.Add(mMirrorRow);
			}

			// The toggle group gets the shared Options header, and its checked changes are routed
			// to HandleRowCheckedChanged.
			var toggleRowItem = new ServiceAccessRemoteRightMenuToggleItem
								{
									Header = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Header_Options,
									Items = toggleRows
								};
			toggleRowItem.RowCheckedChanged += HandleRowCheckedChanged;

			//Normal Rows Control
			var normalRowItem = new ServiceAccessRemoteRightMenuNormalRowItem { Items = CreateOptionsMenu().ToList() };
			normalRowItem.RowClicked += HandleRowClicked;

			// List order fixes display order: the toggle group comes first, then the plain rows.
			ListItems = new List<IListItem> { toggleRowItem, normalRowItem };
		}

        private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
        {
            yield return new RightMenuRowInfo<Options> { LeftIconResId = Resource.Drawable.ic_menu_refresh, Text = VELSANIA.Core.Resources.Strings.Strings.RightMenu_Option_Refresh, Value = Options.Refresh };
        }     

		/// <summary>
		/// Only Refresh has an action. Any other value simply closes the menu.
		/// </summary>
		private void HandleRowClicked(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
		{
			var rowData = e.RowData.Value;

			switch (rowData)
			{
				case Options.Refresh:
                    mParent.ManualRefreshRemoteScreen();
					break;
			}

			((BaseSlidingActivity)AppState.Instance.CurrentActivity).CloseRightMenu();
		}

		/// <summary>
		/// Values not matched here, such as Refresh, change nothing but still close the menu.
		/// </summary>
		private void HandleRowCheckedChanged(object sender, RowCheckedChangedEventArgs<Options> e)
		{
			switch (e.Data.Value)
			{
				case Options.Activate:
					ShowActivate = e.Data.IsChecked;
					break;
				case Options.Mirror:
					MirrorEnabled = e.Data.IsChecked;
					break;
			}

			((BaseSlidingActivity)AppState.Instance.CurrentActivity).CloseRightMenu();
		}

		enum Options
		{
			Activate,
			Mirror,
			Refresh
		}
		#region RightMenuItems

		class ServiceAccessRemoteRightMenuToggleItem : RightMenuToggleItem<Options>
		{
			public override int GetHeaderViewType()
			{
				return (int)ServiceAccessRemoteRightMenuViewType.Header;
			}

			public override int GetItemViewType(int position)
			{
				return (int)ServiceAccessRemoteRightMenuViewType.MenuToggleRow;
			}
		}

		/// <summary>
		/// Returns -1 as the header type, unlike the toggle group's Header (0), which falls outside
		/// the enum's values.
		/// </summary>
		class ServiceAccessRemoteRightMenuNormalRowItem : RightMenuItem<Options>
		{
			public override int GetHeaderViewType()
			{
				return -1;
			}

			public override int GetItemViewType(int position)
			{
				return (int)ServiceAccessRemoteRightMenuViewType.MenuRow;
			}
		}
		#endregion
		#region Public Members

		/// <summary>
		/// The setter ignores an unchanged value, so no redundant refresh or event occurs.
		/// Otherwise it stores the value, calls NotifyDataSetChanged, then raises the event in that
		/// order.
		/// </summary>
		public bool ShowActivate
		{
			get { return mShowActivate; }
			set
			{
				if (mShowActivate == value)
					return;
				mShowActivate = value;
				NotifyDataSetChanged();
				if (RightMenuShowActivateSwitchValueChanged != null)
					RightMenuShowActivateSwitchValueChanged(mShowActivate);
			}
		}

		private bool mMirrorEnabled;

		/// <summary>
		/// Same pattern as ShowActivate: setting true twice raises
		/// RightMenuMirrorSwitchValueChanged only once.
		/// </summary>
		public bool MirrorEnabled
		{
			get { return mMirrorEnabled; }
			set
			{
				if (mMirrorEnabled == value)
					return;
				mMirrorEnabled = value;
				NotifyDataSetChanged();
				if (RightMenuMirrorSwitchValueChanged != null)
					RightMenuMirrorSwitchValueChanged(mMirrorEnabled);
			}
		}

		/// <summary>
		/// Works on the Activate row's IsChecked, not on mShowActivate, and raises no event. It
		/// returns false and ignores writes before InitializeOptionsMenu has created the row.
		/// </summary>
		public bool DisplayActivate
		{
			get { return mShowActivateRow != null && mShowActivateRow.IsChecked; }
			set
			{
				if (mShowActivateRow == null || mShowActivateRow.IsChecked == value)
					return;

				mShowActivateRow.IsChecked = value;
				NotifyDataSetChanged();
			}
		}
		#endregion
	}
}
