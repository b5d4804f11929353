#pragma warning disable 1591

namespace VELSANIA.Plugins.Alarm.UI
{
	// The application's resource ids that this part uses, as a library designer holds them.
	public partial class Resource
	{
		public partial class Color
		{
			public static int notificationiconconnectedbackgroundcolor = 2131034112;
			public static int notificationicondisconnectedbackgroundcolor = 2131034113;
		}

		public partial class Drawable
		{
			public static int ic_stat_connected = 2131099666;
			public static int ic_stat_disconnected = 2131099667;
		}

		public partial class Id
		{
			/// <summary>
			/// Text views of alarm_detail_view, filled by AlarmDetailFragment.
			/// </summary>
			public static int AlarmDetail_Txt_Description = 2131230736;
			public static int AlarmDetail_Txt_Location = 2131230738;
			public static int AlarmDetail_Txt_Name = 2131230740;
			public static int AlarmDetail_Txt_Time = 2131230744;
			/// <summary>
			/// Row texts of alarm_summary_list_row, filled by the summary adapter.
			/// </summary>
			public static int AlarmSummaryListRow_Txt_Description = 2131230760;
			public static int AlarmSummaryListRow_Txt_Location = 2131230762;
			public static int AlarmSummaryListRow_Txt_Name = 2131230763;
			/// <summary>
			/// The count text and list of alarm_summary_view.
			/// </summary>
			public static int AlarmSummary_List = 2131230765;
			public static int AlarmSummary_Txt_AlarmCount = 2131230767;
		}

		public partial class Layout
		{
			/// <summary>
			/// Layouts inflated by the alarm fragments and their adapter.
			/// </summary>
			public static int alarm_detail_view = 2131427361;
			public static int alarm_summary_list_row = 2131427364;
			public static int alarm_summary_view = 2131427365;
		}
	}
}
