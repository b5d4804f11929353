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
	}
}
