/*
 * Wraps the system NotificationManager for one channel id. It posts the persistent
 * connection-status notification, clears notifications by id or all at once, and builds the
 * default alarm-sound resource URI.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;

using AndroidX.Core.App;

namespace VELSANIA.UI
{
	public class NotificationHelper
	{
		private Context mContext;
		private NotificationManager mNotificationManager;

		private string mChannelId = "velsania_notification";

		public string SilentNotification = "Silent";

		public static int NOTIFICATION_ID_STATUS = 1;

		public static int NOTIFICATION_ID_ALARM = 2;

		public string DefaultNotificationSound
		{
			get 
			{
				// Builds an android.resource URI from the package name and the raw new_alarm id.
				// The "Silent" marker string is returned instead when no context is held.
				if (mContext != null)
				{
					return "android.resource://" + mContext.PackageName + "/" + Resource.Raw.new_alarm;
				}
				else
				{
					return SilentNotification;
				}
			}
		}

		public NotificationChannel Channel
		{
			get
			{
				// GetNotificationChannel returns null when no channel with this id is registered,
				// and nothing in this class registers one.
				return mNotificationManager.GetNotificationChannel(mChannelId);
			}
		}

		public NotificationHelper(Context context)
		{
			this.mContext = context;
			this.mNotificationManager = (NotificationManager)this.mContext.GetSystemService(Context.NotificationService);
		}

		public void ClearAllNotifications()
		{
			mNotificationManager.CancelAll();
		}

		public void ClearNotification(int id)
		{
			mNotificationManager.Cancel(id);
		}

		public void CreateConnectionNotification(string message, string contentTitle, string contentText, Intent intent, int iconId, int iconColor)
		{			
			// The request code matches the status notification id. UpdateCurrent makes a later
			// call refresh the extras of the existing pending intent instead of creating another.
			var pIntent = PendingIntent.GetActivity(mContext, NOTIFICATION_ID_STATUS, intent, PendingIntentFlags.UpdateCurrent);
			long time = Java.Lang.JavaSystem.CurrentTimeMillis();

			var nBuilder = new NotificationCompat.Builder(mContext, mChannelId);
            var notification = nBuilder.SetContentIntent(pIntent)
            								.SetSmallIcon(iconId)
											.SetTicker(message)
											.SetWhen(time)
											.SetContentTitle(contentTitle)
											.SetContentText(contentText)
											.SetColor(iconColor)
											.Build();
			// Assigning the field replaces the flags set by the builder, leaving the notification
			// ongoing, so the user cannot swipe it away.
			notification.Flags = NotificationFlags.OngoingEvent;

			// Posting under the fixed status id replaces any earlier status notification instead
			// of stacking a new one.
			mNotificationManager.Notify(NOTIFICATION_ID_STATUS, notification);
		}

		protected void Notify(int id, Notification notification)
		{
			this.mNotificationManager.Notify(id, notification);
		}
    }
}
