using Android.App;
using Android.Content;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;


namespace VELSANIA.UI
{
	/// <summary>
	/// Broadcast receiver that reconnects to the selected server after the device has booted.
	/// </summary>
	[BroadcastReceiver(Name="com.lanvotia.bfm.layer.VELSANIA.UI.BootBroadcastReceiver", Label="BootBroadcastReceiver")]
    [IntentFilter(new [] {"android.intent.action.BOOT_COMPLETED", "android.intent.action.QUICKBOOT_POWERON" })]
	public class BootBroadcastReceiver : BroadcastReceiver
	{
		/// <summary>
		/// Called in receiving the message.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="intent">The received intent.</param>
		public override void OnReceive(Context context, Intent intent)
		{
			// The filter registers both boot actions, and any other action reaching this receiver
			// is ignored.
			if ("android.intent.action.BOOT_COMPLETED".Equals(intent.Action) || "android.intent.action.QUICKBOOT_POWERON".Equals(intent.Action))
			{
                Core.Main.Setting.ApplicationSetting appSettings = CoreManager.Instance.AppSettings;
                ServerProfileController profileController = new ServerProfileController();
                // No selected profile means there is nothing to reconnect to, so boot does
                // nothing.
                ServerProfileTable ServerFromProfile = profileController.GetSelectedProfile();
                if (ServerFromProfile != null)
                {
                    // Reconnect only if the user was still logged in when the device went down; a
                    // logout before reboot stays logged out.
                    if (appSettings.IsLoggedIn)
                    {
                        CoreManager.Instance.Machine.Connect(ServerFromProfile.Uri, ServerFromProfile.Username, ServerFromProfile.Password, null, true);
                    }
                }
			}
		}
	}
}
