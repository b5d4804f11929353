#pragma warning disable 1591

namespace VELSANIA
{
	// The drawable, color and style ids that the designer files lack, numbered the same way.
	public partial class Resource
	{
		public partial class Color
		{
			/// <summary>
			/// Being const, each value is copied into the code that uses it when that code is
			/// compiled, so a changed value takes effect there only after a rebuild.
			/// </summary>
			public const int default_title_indicator_text_color = 2131034123;
			public const int notificationiconconnectedbackgroundcolor = 2131034112;
			public const int notificationicondisconnectedbackgroundcolor = 2131034113;
			public const int rich_object_edit_row_required_done_background = 2131034114;
			public const int rich_object_edit_row_required_notdone_background = 2131034115;
			public const int textview_app_color_normal = 2131034116;
			public const int textview_black_normal = 2131034117;
			public const int toast_error = 2131034118;
			public const int toast_info = 2131034119;
			public const int toast_success = 2131034120;
			public const int toast_warning = 2131034121;
			public const int transparent = 2131034122;
		}

		public partial class Drawable
		{
			public const int app_list_selector = 2131099648;
			public const int app_list_selector_failed = 2131099649;
			public const int app_list_selector_no_highlight = 2131099650;
			public const int app_list_selector_offline = 2131099651;
			public const int app_list_selector_selected = 2131099652;
			/// <summary>
			/// These three are the marks EnumInputAdapter shows for an unchecked, a checked and a
			/// starting item.
			/// </summary>
			public const int btn_check_off = 2131099653;
			public const int btn_check_on = 2131099654;
			public const int btn_check_previous = 2131099655;
			public const int ic_check = 2131099656;
			public const int ic_error = 2131099657;
			/// <summary>
			/// Within each nested class every value differs. The two location icons are listed out
			/// of numeric order, so the largest value is not always on the last line.
			/// </summary>
			public const int ic_location_house = 2131099673;
			public const int ic_location_pen = 2131099674;
			public const int ic_menu_add = 2131099658;
			public const int ic_menu_keyvalues_select = 2131099659;
			public const int ic_menu_refresh = 2131099660;
			public const int ic_menu_reset = 2131099661;
			public const int ic_menu_save = 2131099662;
			public const int ic_service_access = 2131099663;
			public const int ic_service_access_activate = 2131099664;
			public const int ic_service_access_mirror = 2131099665;
			public const int ic_stat_connected = 2131099666;
			public const int ic_stat_disconnected = 2131099667;
			public const int ico_toast_error = 2131099668;
			public const int ico_toast_info = 2131099669;
			public const int ico_toast_success = 2131099670;
			public const int ico_toast_warning = 2131099671;
			public const int row_divider = 2131099672;
		}

		public partial class Style
		{
			public const int TextAppearance_Medium_Failed = 2131689472;
			public const int TextAppearance_Medium_Offline = 2131689473;
			public const int TextAppearance_Small_Failed = 2131689474;
			public const int TextAppearance_Small_Offline = 2131689475;
		}
	}
}
