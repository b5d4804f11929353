using Android.App;
using Android.Content;

using AndroidX.Core.App;

using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.UI;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Alarm.UI.Helper
{
    /// <summary>
    /// The alarm service's notifications: the connection status and the alarm notification, whose
    /// taps open the app with the alarm extras of AlarmIntent.
    /// </summary>
    public class AlarmNotificationHelper : NotificationHelper
    {
        private Context mContext;

        /// <summary>
        /// Channel created by BaseActivity; the alarm notification shares it with the status one.
        /// </summary>
        private string mChannelId = "velsania_notification";

        public AlarmNotificationHelper(Context context)
            : base(context)
        {
            mContext = context;
        }

        /// <summary>
        /// Opens the app's activity; single top brings a running one forward through OnNewIntent.
        /// </summary>
        public Intent GetLaunchIntent()
        {
            var intent = new Intent(mContext, typeof(BaseActivity));
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
            return intent;
        }

        /// <summary>
        /// Names the alarm plugin, which BaseActivity hands the tap to, and the screen it opens.
        /// </summary>
        private Intent GetAlarmIntent(int alarmType)
        {
            return GetLaunchIntent()
                .PutExtra(AlarmIntent.PLUGIN_NAME, AlarmUIPlugin.NAME)
                .PutExtra(AlarmIntent.ALARM_TYPE, alarmType);
        }

        public Intent GetAlarmSummaryIntent()
        {
            return GetAlarmIntent(AlarmIntent.ALARM_SUMMARY);
        }

        public Intent GetAlarmDetailIntent(AlarmDetailView alarm)
        {
            return GetAlarmIntent(AlarmIntent.ALARM_DETAIL)
                .PutExtra(AlarmIntent.ALARM_NAME, alarm.DisplayName)
                .PutExtra(AlarmIntent.ALARM_DESCRIPTION, alarm.Description)
                .PutExtra(AlarmIntent.ALARM_LOCATION_ID, alarm.Location)
                .PutExtra(AlarmIntent.ALARM_LOCATION, alarm.LocationName)
                .PutExtra(AlarmIntent.ALARM_TIME, alarm.GenerationTime.Ticks);
        }

        /// <summary>
        /// Posts the alarm notification with the alarm sound and ticker.
        /// </summary>
        public void CreateAlarmNotification(string title, string secondText, string lastText, Intent intent)
        {
            Notify(NOTIFICATION_ID_ALARM, BuildAlarmNotification(title, secondText, lastText, intent)
                .SetTicker(title)
                .SetSound(Android.Net.Uri.Parse(DefaultNotificationSound))
                .Build());
        }

        /// <summary>
        /// Redraws the alarm notification in place, without the ticker and sound of a new alarm.
        /// </summary>
        public void UpdateAlarmNotification(string title, string secondText, string lastText, Intent intent)
        {
            Notify(NOTIFICATION_ID_ALARM, BuildAlarmNotification(title, secondText, lastText, intent).Build());
        }

        private NotificationCompat.Builder BuildAlarmNotification(string title, string secondText, string lastText, Intent intent)
        {
            // Request code equals the alarm id, so the summary and detail extras replace each other.
            var pIntent = PendingIntent.GetActivity(mContext, NOTIFICATION_ID_ALARM, intent, PendingIntentFlags.UpdateCurrent);

            return new NotificationCompat.Builder(mContext, mChannelId)
                .SetContentIntent(pIntent)
                .SetSmallIcon(Resource.Drawable.ic_stat_connected)
                .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                .SetContentTitle(title)
                .SetContentText(secondText)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(secondText + "\n" + lastText));
        }
    }
}
