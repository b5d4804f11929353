/*
 * Runs as an Android started service that turns the core connection state and alarm data into
 * status-bar notifications. OnCreate builds the notification helper, then Initialize subscribes to
 * the core state machine and the settings. If the machine is already connected, Initialize shows
 * the connected notification and subscribes to the alarm controller; otherwise it may reconnect
 * with saved credentials. From then on, state changes drive the connection notification and alarm
 * batches drive the alarm notification. The last batch with new alarms is cached so a locale
 * change can redraw both notifications. OnTaskRemoved clears the notifications, drops every
 * subscription and stops the service.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;

using Common.Util;

using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;

using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Helpers;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;

using VELSANIA.Plugins.Alarm.UI;
using VELSANIA.Plugins.Alarm.UI.Helper;
using VELSANIA.UI;


namespace VELSANIA.Plugins.Alarm.UI.Services
{
    /// <summary>
    /// The Service attribute makes Xamarin.Android emit the manifest entry Android needs to start
    /// this class.
    /// </summary>
    [Service]
    public class AlarmService : Service
    {
        #region [ Fields ]

        /// <summary>
        /// Created in OnCreate before Initialize, because Initialize and every handler draw
        /// notifications through it.
        /// </summary>
        private AlarmNotificationHelper mNotificationHelper;
        /// <summary>
        /// Holds only the most recent batch that had new alarms, so a locale change can redraw it;
        /// it is null after a batch with no new alarms and after logout or exit.
        /// </summary>
        private AlarmEventArgs mAlarmEventArgs;
        /// <summary>
        /// Non-null only while HandleOnAlarmData is subscribed to it, so every unsubscribe sets it
        /// back to null.
        /// </summary>
        private AlarmController mAlarmController;
        /// <summary>
        /// The last state seen, used to drop StateChanged events that repeat the current state.
        /// </summary>
        private SystemCoreState mConnectionState;

        #endregion


        #region [ Method ]

        public override void OnCreate()
        {
            D.LogD($"AlarmService - {AppState.Instance.Application} - {this}");

            D.LogD($"AlarmService - {(Android.App.ActivityManager.FromContext(this)).MemoryClass}");

            base.OnCreate();

            ResourceHelper.UpdateLocale(this, CoreManager.Instance.AppSettings.SelectedLocale);
            
            mNotificationHelper = new AlarmNotificationHelper(this);

            // Must run after the helper is created, since it can draw the connection notification
            // right away.
            this.Initialize();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            D.LogD($"AlarmService - {AppState.Instance.Application} - {this}");
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();

            Android.App.ActivityManager.MemoryInfo memoryInfo = new Android.App.ActivityManager.MemoryInfo();
            Android.App.ActivityManager.FromContext(this).GetMemoryInfo(memoryInfo);

            // TotalMem is read only from Jelly Bean on, because the property exists only from that
            // API level.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                D.LogD($"{this} - {memoryInfo.AvailMem}/{memoryInfo.TotalMem}");
            }
            else
            {
                D.LogD($"{this} - {memoryInfo.AvailMem}");
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            D.LogD($"AlarmService - {AppState.Instance.Application} - {this}: {newConfig}");
        }

        public override void OnTrimMemory(Android.Content.TrimMemory level)
        {
            base.OnTrimMemory(level);

            D.LogD($"AlarmService - {AppState.Instance.Application} - {this}: {level}");

            Android.App.ActivityManager.MemoryInfo memoryInfo = new Android.App.ActivityManager.MemoryInfo();
            Android.App.ActivityManager.FromContext(this).GetMemoryInfo(memoryInfo);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                D.LogD($"{this} - {memoryInfo.AvailMem}/{memoryInfo.TotalMem}");
            }
            else
            {
                D.LogD($"{this} - {memoryInfo.AvailMem}");
            }
        }

        public override void OnRebind(Android.Content.Intent intent)
        {
            base.OnRebind(intent);

            D.LogD($"AlarmService - {AppState.Instance.Application} - {this}: {intent}");
        }

        public override bool OnUnbind(Android.Content.Intent intent)
        {
            D.LogD($"AlarmService - {AppState.Instance.Application} - {this}: {intent}");
            return base.OnUnbind(intent);
        }

        private void Initialize()
        {
            // These subscriptions on the shared CoreManager are removed in OnTaskRemoved.
            CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
            CoreManager.Instance.AppSettings.OnSettingChanged += HandleOnSettingChanged;

            // Seeding the field here means a later StateChanged that repeats this state is
            // ignored.
            mConnectionState = CoreManager.Instance.Machine.State.Name;
            D.LogD("AlarmService - current state: " + mConnectionState.ToString());

            if (mConnectionState == SystemCoreState.Connected)
            {
                NotifyConnection(mConnectionState);
                // Stored in mAlarmController, so the unsubscribe in HandleStateChanged and
                // OnTaskRemoved reaches it.
                mAlarmController = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
                mAlarmController.OnAlarmData += HandleOnAlarmData;
            }
            else
            {
                ApplicationSetting appSettings = CoreManager.Instance.AppSettings;
                D.LogD("AlarmService - IsLoggedIn: " + appSettings.IsLoggedIn.ToString());

                // Reconnects only when the user is logged in and the machine is fully
                // Disconnected. A server URI that is empty after trimming skips the attempt.
                if (appSettings.IsLoggedIn && mConnectionState == SystemCoreState.Disconnected)
                {
                    var serverUri = appSettings.SavedServerUri.Trim();
                    if (serverUri != string.Empty)
                    {
                        var user = appSettings.SavedUser.Trim();
                        var password = appSettings.SavedPassword.Trim();
                        CoreManager.Instance.Machine.Connect(serverUri, user, password, null, true);
                    }
                }
                // This compares against the state read before Connect. It fires only if the
                // machine was already Connecting, and any state reached through Connect arrives
                // through HandleStateChanged.
                if (mConnectionState == SystemCoreState.Connecting)
                {
                    NotifyConnection(mConnectionState);
                }
            }
        }

        private void HandleOnSettingChanged(object sender, SettingEventArgs e)
        {
            // Only a locale change matters here, because both notifications hold localized text
            // that must be rebuilt.
            if (e.ChangedSetting == "SelectedLocale")
            {
                SystemCoreState currentConnectionState = CoreManager.Instance.Machine.State.Name;

                // Only Connected and Connecting are redrawn. Other states leave the connection
                // notification as it was.
                if (currentConnectionState == SystemCoreState.Connected || currentConnectionState == SystemCoreState.Connecting)
                {
                    NotifyConnection(currentConnectionState);
                }
                
                if (mAlarmEventArgs != null && mAlarmEventArgs.NewAlarms.Any())
                {
                    // Passing true makes NotifyAlarms update the existing alarm notification
                    // instead of creating a new one.
                    NotifyAlarms(mAlarmEventArgs, true);
                }
            }
        }

        private void HandleStateChanged(object obj, CoreStateChangedEventArgs arg)
        {
            // ignore if it is the same as previous one.
            if (mConnectionState == arg.CurrentState.Name)
            {
                return;
            }
            // Recorded before the branches, so a handler that returns early never leaves the field
            // stale.
            mConnectionState = arg.CurrentState.Name;

            D.LogD("AlarmService - ConnectionStateChanged: " + arg.CurrentState.Name.ToString());

            if (arg.CurrentState.Name == SystemCoreState.Connected)
            {
                NotifyConnection(arg.CurrentState.Name);

                // Subscribes anew on each transition into Connected, because the controller is
                // released whenever the state leaves Connected.
                mAlarmController = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
                if (mAlarmController != null)
                {
                    mAlarmController.OnAlarmData += HandleOnAlarmData;
                }
            }
            // A lost connection shows the "not connected" notification, as Connecting does.
            else if (arg.CurrentState.Name == SystemCoreState.Connecting || arg.CurrentState.Name == SystemCoreState.NetworkUnavailable)
            {
                NotifyConnection(SystemCoreState.Connecting);
            }
            else if (arg.CurrentState.Name == SystemCoreState.ExitFromProduct || arg.CurrentState.Name == SystemCoreState.Logout)
            {
                // Leaving the product or logging out removes every notification, including the
                // connection status, and no alarm is redrawn on a locale change.
                mNotificationHelper.ClearAllNotifications();
                mAlarmEventArgs = null;
            }

            // Runs for every state other than Connected, including Connecting and
            // NetworkUnavailable. No alarm data is handled until the next Connected.
            if (arg.CurrentState.Name != SystemCoreState.Connected && mAlarmController != null)
            {
                mAlarmController.OnAlarmData -= HandleOnAlarmData;
                mAlarmController = null;
            }
        }

        private string GetConnectedFarmString()
        {
            // The localized format string takes the server name as its argument.
            return string.Format(AlarmStrings.AlarmService_Connected_ContentText, CoreManager.Instance.ServerSettings.ServerName);
        }

        private void HandleOnAlarmData(object obj, AlarmEventArgs arg)
        {
            D.LogD($"AlarmService - {this}");
            D.LogD("AlarmService - HandleOnAlarmData: TotalAlarms - " + arg.Alarms.Count().ToString() + " NewAlarms - " + arg.NewAlarms.Count().ToString());

            Android.App.ActivityManager.MemoryInfo memoryInfo = new Android.App.ActivityManager.MemoryInfo();
            Android.App.ActivityManager.FromContext(this).GetMemoryInfo(memoryInfo);

            // The cache is cleared first, so it only keeps a batch that had new alarms. For
            // example, a batch with 3 alarms and 0 new ones leaves the alarm notification as it is
            // and clears the cache. A batch with 0 alarms also removes the alarm notification.
            mAlarmEventArgs = null;

            if (arg.NewAlarms.Any())
            {
                mAlarmEventArgs = arg;
                this.NotifyAlarms(arg);
            }
            else if (!arg.Alarms.Any())
            {
                D.LogD("AlarmService - ClearNotification - Start");

                // Only the alarm notification is removed; the connection notification stays.
                mNotificationHelper.ClearNotification(NotificationHelper.NOTIFICATION_ID_ALARM);

                D.LogD("AlarmService - ClearNotification - End");
            }

            D.LogD("AlarmService - HandleOnAlarmData: TotalAlarms - " + arg.Alarms.Count().ToString() + " NewAlarms - " + arg.NewAlarms.Count().ToString());
        }

        public override StartCommandResult OnStartCommand(Android.Content.Intent intent, StartCommandFlags flags, int startId)
        {
            D.LogD($"AlarmService - {this}: {intent}");

            // Sticky lets the system recreate the service after it kills it, and OnCreate then
            // runs Initialize again.
            return StartCommandResult.Sticky;
        }

        public override void OnTaskRemoved(Android.Content.Intent rootIntent)
        {
            D.LogD($"AlarmService - {this}: {rootIntent}");

            // Called when the app's task is removed from recents. The service cleans up and stops
            // itself here.
            base.OnTaskRemoved(rootIntent);

            // remove all notifications.
            mNotificationHelper.ClearAllNotifications();

            // remove event handler.
            CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
            // Unsubscribing keeps the long-lived CoreManager from calling into this instance after
            // it stops.
            CoreManager.Instance.AppSettings.OnSettingChanged -= HandleOnSettingChanged;
            if (mAlarmController != null)
            {
                mAlarmController.OnAlarmData -= HandleOnAlarmData;
                mAlarmController = null;
            }

            this.StopSelf();
        }

        public override IBinder OnBind(Intent intent)
        {
            D.LogD($"AlarmService - {this}: {intent}");

            // Returning null means clients cannot bind; the service is only started.
            return null;
        }

        #endregion


        #region [ Methods ]

        private void NotifyAlarms(AlarmEventArgs arg, bool isUpdate = false)
        {
            string summaryText = string.Empty;
            // For example, 1 new alarm picks the fixed one-alarm text, and 3 new alarms format the
            // count 3 into the plural text.
            int newAlarmCount = arg.NewAlarms.Count();

            if (newAlarmCount == 1)
            {
                summaryText = AlarmStrings.AlarmService_OneNewAlarm_Text;
            }
            else
            {
                summaryText = string.Format(AlarmStrings.AlarmService_NewAlarms_Text, newAlarmCount);
            }

            // Picks the newest alarm by GenerationTime from all alarms, not only the new ones.
            // Alarms must be non-empty here, because Last throws on an empty sequence.
            AlarmDetailView newAlarm = arg.Alarms.OrderBy(a => a.GenerationTime).Last();
            string secondText = newAlarm.DisplayName;

            string lastText = string.Empty;
            Intent intent;
            int totalAlarmCount = arg.Alarms.Count();
            
            // With exactly 1 alarm, the notification shows its description and opens its detail.
            // With 4 alarms, it shows the formatted total and opens the summary.
            if (totalAlarmCount == 1)
            {
                lastText = newAlarm.Description;
                intent = mNotificationHelper.GetAlarmDetailIntent(newAlarm);
            }
            else
            {
                lastText = string.Format(AlarmStrings.AlarmService_TotalAlarms_Text, totalAlarmCount);
                intent = mNotificationHelper.GetAlarmSummaryIntent();
            }            

            if (isUpdate == true)
            {
                mNotificationHelper.UpdateAlarmNotification(summaryText, secondText, lastText, intent);
            }
            else
            {
                mNotificationHelper.CreateAlarmNotification(summaryText, secondText, lastText, intent);
            }
        }

        private void NotifyConnection(SystemCoreState connectionState)
        {
            // The product name is a fixed literal, not a localized resource, so it reads the same
            // in every locale.
            string productName = "BigFarmNet Layer";
            if (connectionState == SystemCoreState.Connected)
            {
                string summaryText = string.Format(Strings.App_Connected, productName);
                // ContextCompat resolves the color the same way on every API level.
                var color = ContextCompat.GetColor(this.ApplicationContext, Resource.Color.notificationiconconnectedbackgroundcolor);
                mNotificationHelper.CreateConnectionNotification(
                        summaryText,
                        productName,
                        GetConnectedFarmString(),
                        mNotificationHelper.GetLaunchIntent(),
                        Resource.Drawable.ic_stat_connected,
                        color);
            }
            else if (connectionState == SystemCoreState.Connecting)
            {
                // Callers pass Connecting for NetworkUnavailable too, so both states show this
                // disconnected style. Any other state draws nothing.
                string summaryText = string.Format(Strings.App_Disconnected, productName);
                var color = ContextCompat.GetColor(this.ApplicationContext, Resource.Color.notificationicondisconnectedbackgroundcolor);
                mNotificationHelper.CreateConnectionNotification(
                        summaryText,
                        productName,
                        AlarmStrings.AlarmService_Disconnected_ContentText,
                        mNotificationHelper.GetLaunchIntent(),
                        Resource.Drawable.ic_stat_disconnected,
                        color);
            }
        }
        #endregion
    }
}
