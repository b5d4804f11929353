#pragma warning disable 1591

namespace VELSANIA.Plugins.ManualReg.UI
{
	// The application's resource ids that this part uses, as a library designer holds them.
	public partial class Resource
	{
		public partial class Drawable
		{
			public static int app_list_selector_no_highlight = 2131099650;
			public static int app_list_selector_selected = 2131099652;
			public static int ic_menu_keyvalues_select = 2131099659;
			public static int ic_menu_refresh = 2131099660;
		}

		public partial class Id
		{
			/// <summary>
			/// The list and progress bar of property_selection_fragment, used by the key info
			/// selection page.
			/// </summary>
			public static int KeyInfo_Lv_List = 2131230923;
			public static int KeyInfo_ProgressBar = 2131230926;
			/// <summary>
			/// The edit page's list and the texts of its title and value rows.
			/// </summary>
			public static int ManualRegEdit_EditText_ItemValue = 2131230966;
			public static int ManualRegEdit_List = 2131230967;
			public static int ManualRegEdit_TextView_ItemName = 2131230969;
			public static int ManualRegEdit_TextView_Title = 2131230970;
			/// <summary>
			/// The name and value texts shared by the read-only and item rows, then the header
			/// texts.
			/// </summary>
			public static int ManualRegMainRow_Name_Text = 2131230973;
			public static int ManualRegMainRow_Value_Text = 2131230974;
			public static int ManualRegMain_Header_Name = 2131230976;
			public static int ManualRegMain_Header_Value = 2131230978;
			public static int ManualRegMain_List = 2131230979;
			public static int ManualReg_Lbl_LastUpdated = 2131230981;
			public static int ManualReg_Pager = 2131230982;
			public static int ManualReg_ProgressBar = 2131230983;
			public static int ManualReg_TitleIndicator = 2131230984;
			public static int setting_row_text1 = 2131231565;
		}

		public partial class Layout
		{
			/// <summary>
			/// The edit page's title row, value row and view layouts.
			/// </summary>
			public static int manualreg_edit_title_row = 2131427468;
			public static int manualreg_edit_value_row = 2131427469;
			public static int manualreg_edit_view = 2131427470;
			public static int manualreg_main_flip_page = 2131427471;
			/// <summary>
			/// The three row layouts that the main list adapter picks between by view type.
			/// </summary>
			public static int manualreg_main_header_row = 2131427472;
			public static int manualreg_main_item_row = 2131427473;
			public static int manualreg_main_read_only_row = 2131427474;
			public static int manualreg_main_view = 2131427475;
			/// <summary>
			/// Inflated by the key info selection page.
			/// </summary>
			public static int property_selection_fragment = 2131427545;
			public static int setting_list_row_twoline = 2131427572;
		}
	}
}
