#pragma warning disable 1591

namespace VELSANIA.Plugins.ServiceAccess.UI
{
	// The application's resource ids that this part uses, as a library designer holds them.
	public partial class Resource
	{
		public partial class Drawable
		{
			/// <summary>
			/// Image resources, used as icons and as the list row divider.
			/// </summary>
			public static int ic_menu_refresh = 2131099660;
			public static int ic_service_access = 2131099663;
			public static int ic_service_access_activate = 2131099664;
			public static int ic_service_access_mirror = 2131099665;
			public static int row_divider = 2131099672;
		}

		public partial class Id
		{
			/// <summary>
			/// View ids inside the service access layouts, such as the remote view, the web view,
			/// the password fields and the list.
			/// </summary>
			public static int ServiceAccessRemote_Layout = 2131231116;
			public static int ServiceAccessRemote_ProgressBG = 2131231117;
			public static int ServiceAccessRemote_ProgressBar = 2131231118;
			public static int ServiceAccessRemote_RemoteView = 2131231119;
			public static int ServiceAccessRemote_Txt_NoImage = 2131231120;
			public static int ServiceAccessRemote_WebView = 2131231121;
			public static int ServiceAccessRemote_lblLoadProgress = 2131231122;
			public static int ServiceAccessRemote_lbl_message = 2131231123;
			public static int ServiceAccessRemote_lbl_password = 2131231124;
			public static int ServiceAccessRemote_txt_password = 2131231126;
			public static int ServiceAccessWebViewLayout = 2131231127;
			public static int ServiceAccessWeb_ProgressBar = 2131231128;
			public static int ServiceAccess_ControllerName = 2131231129;
			public static int ServiceAccess_List = 2131231130;
			public static int ServiceAccess_ProgressBar = 2131231131;
			public static int ServiceAccess_Txt_NoController = 2131231132;
		}

		public partial class Layout
		{
			/// <summary>
			/// Layouts that the screens inflate, one per view or list row.
			/// </summary>
			public static int serviceaccess_list_row = 2131427566;
			public static int serviceaccess_password_view = 2131427567;
			public static int serviceaccess_remote_view = 2131427568;
			public static int serviceaccess_view = 2131427569;
			public static int serviceaccess_webview = 2131427570;
		}
	}
}
