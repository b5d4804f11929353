/*
 * Manages the Firebase push token as the core state machine changes. On Foreground, if Google Play
 * services are available, a FirebaseListener receives the token request's result, saves a changed
 * token to server settings and registers the device through PushNotificationController. On Logout
 * the token is deleted. FirebaseListener turns the Gms completion callback into an awaitable Task
 * through a TaskCompletionSource. A failed registration is retried after two minutes by a one-shot
 * timer. Initialize and Uninitialize add and remove the state handler and must be called in pairs.
 */
using System;
using System.Threading.Tasks;
using Android.Gms.Common;
using Android.Gms.Tasks;
using Android.Util;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Main.PushNotification;
using VELSANIA.Core.Main.PushNotification.Controller;
using VELSANIA.Core.Main.PushNotification.Model;
using VELSANIA.Core.States;
using Common.Util;
using Common.Data;
using System.Threading;

namespace VELSANIA.UI
{
	/// <summary>
	/// This is used for working with push notification in app side
	/// </summary>
	public class VELSANIAPushNotification
	{
		#region Initialize, Uninitialize

		/// <summary>
		/// Initialize the push notification wrapper
		/// </summary>
		public void Initialize()
		{
			CoreManager.Instance.Machine.StateChanged += HandleConnectionStateChanged;
		}

		/// <summary>
		/// Uninitialize the push notification wrapper
		/// </summary>
		public void Uninitialize()
		{
			CoreManager.Instance.Machine.StateChanged -= HandleConnectionStateChanged;
		}

		#endregion Initialize, Uninitialize

		#region Event method

		private async void HandleConnectionStateChanged(object sender, CoreStateChangedEventArgs e)
		{
			switch (e.CurrentState.Name)
			{
				case SystemCoreState.Foreground:
					if (IsPlayServicesAvailable())
					{
						var listener = new FirebaseListener();
						FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(listener);
						// The result is null when fetching the token failed or returned no result,
						// and only the log line depends on it.
						var token = await listener.GetToken();
						Log.Debug("FCM", $"Refreshed token: {token}");
					}
					break;
				case SystemCoreState.Logout:
					//unregister when trigger logout (this state)
					if (IsPlayServicesAvailable())
					{
						try
						{
							FirebaseMessaging.Instance.DeleteToken();
						}
						catch (Exception eLogout)
						{
							Log.Debug("FCM", $"Refreshed token failed (logout): {eLogout.Message}");
						}
					}
					break;
			}
		}
		#endregion Event method

		#region Firebase

		private class FirebaseListener : Java.Lang.Object, IOnCompleteListener
		{
			#region Local variables

			private NotificationData mMainNotifyData;
			private PushNotificationController mControllerRegister;
			private PushNotificationController mControllerUnRegister;

			/// <summary>
			/// Continuations run asynchronously, so the awaiting state handler does not resume
			/// inline on the thread that runs OnComplete.
			/// </summary>
			private readonly TaskCompletionSource<string> tsc = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			private Timer mRetryRegisterFoxTimer = null;
			private const int TIMER_INTERVAL = 120000;
			#endregion Local variables

			#region Methods

			public Task<string> GetToken()
			{
				return tsc.Task;
			}

			#endregion Methods

			#region Event handle

			public void OnComplete(Android.Gms.Tasks.Task task)
			{
				if (!task.IsSuccessful)
				{
					Log.Debug("FCM", "Fetching FCM registration token failed", task.Exception);
					tsc.SetResult(null);
					return;
				}
				if (task.Result is null)
				{
					tsc.SetResult(null);
					return;
				}

				var token = (string)task.Result;
				Log.Debug("FCM", $"{token}");
				// Settings are written only when the token differs from the stored one.
				if (CoreManager.Instance.ServerSettings.PushRegistrationToken != token)
				{
					CoreManager.Instance.ServerSettings.PushRegistrationToken = token;
					CoreManager.Instance.ServerSettings.Update();
				}
				// On a mock machine the token is still saved and returned, but no server
				// registration is sent.
				if (CoreManager.Instance.Machine.IsMock is false)
				{
					//SEND REGISTRATION TO FOX :
					Log.Debug("FCM", "Send registration to server");
					SendRegistrationToServer(token);
				}
				tsc.SetResult(token);
			}

			#endregion Event handle

			#region Event send FCM to FOX server

			public void SendRegistrationToServer(string token)
			{
				// Registration is skipped while the core state machine is still uninitialized.
				if (CoreManager.Instance.Machine.State.Name == SystemCoreState.UnInitialized)
				{
					return;
				}
				D.LogD("GCM Registered: " + token);

				NotificationData data = new NotificationData
				{
					Id = token,
					DeviceId = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.DEVICEID].ToString(),
					Platform = PushPlatform.Android.ToString().ToLower(),
					Language = CoreManager.Instance.AppSettings.SelectedLocale,
				};
				// The payload is kept so that timer retries and the result handler reuse the same
				// token and data.
				mMainNotifyData = data;
				RegisterDeviceToFox();
			}

			private void RegisterDeviceToFox()
			{
				// Any retry that is still pending is disarmed, so a direct attempt and a timer
				// attempt do not both run.
				StopRetryRegisterFoxTimer();
				// Each attempt gets a new controller; the result handler unsubscribes from it and
				// drops it.
				mControllerRegister = new PushNotificationController();
				mControllerRegister.OnRegisteredDevice += OnHandleRegisterDevice;
				mControllerRegister.RegisterDevice(mMainNotifyData);
			}

			private void StopRetryRegisterFoxTimer()
			{
				if (mRetryRegisterFoxTimer is not null)
				{
					// Change with Infinite disarms the timer without disposing it, so
					// RetryRegisterToFox can arm it again later.
					mRetryRegisterFoxTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
			}
			/// <summary>
			/// Overload that matches the TimerCallback signature and lets the timer start a full
			/// registration attempt.
			/// </summary>
			private void RegisterDeviceToFox(object stateInfo)
			{
				RegisterDeviceToFox();
			}

			private void RetryRegisterToFox()
			{
				//Retry each 2 mins
				if (mRetryRegisterFoxTimer is null)
				{
					// Due time is 120000 ms and the period is Infinite, so each failure schedules
					// exactly one more attempt instead of a repeating one.
					mRetryRegisterFoxTimer = new Timer(RegisterDeviceToFox, null, TIMER_INTERVAL, Timeout.Infinite);
				}
				else
				{
					mRetryRegisterFoxTimer.Change(TIMER_INTERVAL, Timeout.Infinite);
				}
			}

			private void OnHandleRegisterDevice(object sender, RegisterEventArgs e)
			{
				// Success saves the registered token, Failed schedules a retry, and
				// FailedOverRetryCount stops without retrying or saving.
				switch (e.State)
				{
					case ResultState.Succeeded:
						{
							D.LogD("GCM Saved registration id to db: " + mMainNotifyData.Id);
							CoreManager.Instance.ServerSettings.PushRegistrationToken = mMainNotifyData.Id;
							CoreManager.Instance.ServerSettings.Update();
							break;
						}
					case ResultState.Failed:
						{
							RetryRegisterToFox();
							break;
						}
					case ResultState.FailedOverRetryCount:
						{
							break;
						}
				}
				mControllerRegister.OnRegisteredDevice -= OnHandleRegisterDevice;
				mControllerRegister = null;
			}

			/// <summary>
			/// Both success and failure clear the stored token, so the local settings never keep a
			/// token after an unregister attempt.
			/// </summary>
			private void OnHandleUnRegisterDevice(object sender, UnRegisterEventArgs e)
			{
				switch (e.State)
				{
					case ResultState.Succeeded:
						{
							D.LogD("GCM cleared registration id from db: " + mMainNotifyData.Id);
							CoreManager.Instance.ServerSettings.PushRegistrationToken = string.Empty;
							CoreManager.Instance.ServerSettings.Update();
							break;
						}
					case ResultState.Failed:
						{
							D.LogD($"GCM cleared registration id from db: {mMainNotifyData.Id}, error: {e.ToString()} ");
							CoreManager.Instance.ServerSettings.PushRegistrationToken = string.Empty;
							CoreManager.Instance.ServerSettings.Update();
							break;
						}
				}
				mControllerUnRegister.OnUnRegisteredDevice -= OnHandleUnRegisterDevice;
				mControllerUnRegister = null;
			}

			#endregion Event send FCM to FOX server
		}

		/// <summary>
		/// Returns false for any result code other than Success and for any exception thrown while
		/// checking.
		/// </summary>
		public static bool IsPlayServicesAvailable()
		{
			try
			{
				int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(AppState.Instance.Application);
				if (resultCode != ConnectionResult.Success)
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		#endregion Firebase

		#region Check Support Push Notification
		private bool IsPushPluginSupported()
		{
			// Push is treated as supported only when the version manager reports the server PUSH
			// plugin as supported.
			if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(Core.Plugins.ServerPluginList.PUSH))
			{
				return false;
			}
			return true;
		}
		#endregion Check Support Push Notification

	}
}
