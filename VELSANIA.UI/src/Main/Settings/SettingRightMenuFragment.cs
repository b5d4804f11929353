using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main.RightMenu;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.UI.Main.Settings 
{
	/// <summary>
	/// Sets the SettingFragment reference and loads the right menu options and behavior
	/// </summary>
	public class SettingRightMenuFragment : BaseRightMenuFragment<RightMenuViewType>
	{

		#region Member Variables

		/// <summary>
		/// Member variable for SettingFragment.cs.
		/// </summary>
		private SettingFragment mParent;
		
		#endregion


		/// <summary>
		/// Parameter-less constructor for SettingRightMenuFragment
		/// </summary>
		public SettingRightMenuFragment() { }
		
		
		/// <summary>
		/// Constructor for SettingsRightMenuFragment
		/// </summary>
		/// <param name="parent">SettingFragment instance reference</param>
		public SettingRightMenuFragment(SettingFragment parent)
		{
			// mParent is set only by this constructor. The parameterless constructor leaves it
			// null, and in that case a Reset click would throw.
			mParent = parent;
		}

		/// <summary>
		/// Rebuilds the whole menu list and assigns it to ListItems. A new click handler is
		/// attached each time the menu is rebuilt.
		/// </summary>
		protected override void InitializeOptionsMenu() 
		{
			var listItems = new List<IListItem>();
			
			var optionRightMenuItem = new RightMenuItem<Options>
			{
				Header = Strings.RightMenu_Header_Options,
				Items = CreateOptionsMenu().ToList()
			};
			
			optionRightMenuItem.RowClicked += HandleOptionsClick;
			
			listItems.Add(optionRightMenuItem);
			ListItems = listItems;
		}

		/// <summary>
		/// Creates the options menu.
		/// </summary>
		/// <returns></returns>
		private IEnumerable<RightMenuRowInfo<Options>> CreateOptionsMenu()
		{
			yield return new RightMenuRowInfo<Options>
			{
				LeftIconResId = Resource.Drawable.ic_menu_reset,
				Text = Strings.RightMenu_Option_Reset,
				Value = Options.Reset
			};
		} // CreateOptionsMenu

		/// <summary>
		/// Handles the options click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="VELSANIA.UI.Common.Controls.ListItemRowClickEventArgs{RightMenuRowInfo{Options}}"/> instance containing the event data.</param>
		private void HandleOptionsClick(object sender, ListItemRowClickEventArgs<RightMenuRowInfo<Options>> e)
		{
			switch (e.RowData.Value)
			{
				case Options.Reset: 
					mParent.ResetSetting();
					break;
			}
			
			// The right menu closes after every row click, including values the switch does not
			// handle.
			AppState.Instance.CurrentActivity.CloseRightMenu();
		} // HandleOptionsClick

		/// <summary>
		/// Updates the right menu items
		/// </summary>
		public void UpdateRightMenuItems()
		{
			// Rebuilding the menu recreates the item list and its RowClicked subscription.
			InitializeOptionsMenu();
		}
		
		#region Nested Class

		/// <summary>
		/// Nested enum class for menu options
		/// </summary>
		enum Options
		{
			Reset
		}
		
		#endregion
	}// SettingRightMenuFragment
}// VELSANIA.UI.Main.Settings
