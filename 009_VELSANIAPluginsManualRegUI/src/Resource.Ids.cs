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
			public static int ManualRegMain_List = 2131230979;
		}

		public partial class Layout
		{
			public static int manualreg_main_flip_page = 2131427471;
		}
	}
}
