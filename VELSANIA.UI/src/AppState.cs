using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Provider;
using AndroidX.Fragment.App;

using Common.Util;

using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.Login;
using VELSANIA.Core.Error.DeviceAuthorization;


namespace VELSANIA.UI
{
	/// <summary>
	/// App state.
	/// </summary>
	public class AppState
	{
		public class Nested
		{
			public static AppState Instance = new AppState();
		}

		public event Action<UIWizardHost> UIWizardHostCreated;

		public event Action UIWizardHostDestroyed;

		public static AppState Instance
		{
			get {
				return Nested.Instance;
			}
		}

		public UIWizardHost WizardHost 
		{
			get;
			private set;
		}

		public BaseActivity CurrentActivity
		{
			get;
			set;
		}

		private Thread mUiThread;

		private Handler mHandler = new Handler();

		public bool FirstUiStart = true;

		private VELSANIAPushNotification mFirebaseManager;

		private Android.App.Application mApplication = null;

		public Android.App.Application Application
		{
			get { return mApplication; }
		}

		private AppState()
		{
		}

		public void OnCreate(Android.App.Application app)
		{
			mApplication = app;
			mUiThread = Thread.CurrentThread;
			var type = VELSANIA.Core.ApplicationInfo.ApplicationModeType.OperatorApp;
			#if STAGE_APP
			type = VELSANIA.Core.ApplicationInfo.ApplicationModeType.StageApp;
			#elif DEBUG
			type = VELSANIA.Core.ApplicationInfo.ApplicationModeType.DebugApp;
			#endif
			CoreManager.Instance.Initialize(type, Strings.Locale.Split('|'), BuildConfig.BuildType);
			var appVersion = "4.8.7427";
			var version = Build.VERSION.Release;
			var manufacturer = Build.Manufacturer;
			var model = Build.Model;
			var deviceId = CoreManager.Instance.AppSettings.DeviceId;
            if (string.IsNullOrEmpty(deviceId))
            {
				deviceId = Settings.Secure.GetString(this.Application.ApplicationContext.ContentResolver, Settings.Secure.AndroidId);
				CoreManager.Instance.AppSettings.DeviceId = deviceId;
				CoreManager.Instance.AppSettings.Update();
			}

					
			IDictionary<string, string> info = new Dictionary<string, string>();
			info.Add(PhoneInfo.APPVERSION, appVersion);
			info.Add(PhoneInfo.OS, "Android");
			info.Add(PhoneInfo.OSVERSION, version);
			info.Add(PhoneInfo.MANUFACTURER, manufacturer);
			info.Add(PhoneInfo.MODEL, model);
			info.Add(PhoneInfo.DEVICEID, deviceId);

			CoreManager.Instance.Machine.OnUserInactivity += HandleOnUserInactivity;

			CoreManager.Instance.Machine.PreloadStateChanged += HandlePreloadStateChanged;
			CoreManager.Instance.SetPhoneInformation(info);

			CoreManager.Instance.TryUnregisterOrphanedPush();

			CoreManager.Instance.Machine.StateChanged += HandleOnStateChanged;

			mFirebaseManager = new VELSANIAPushNotification();
			mFirebaseManager.Initialize();

			InitWizardHost();
		}

		public void OnDestroy()
		{
			CoreManager.Instance.Machine.StateChanged -= HandleOnStateChanged;
			CoreManager.Instance.Machine.PreloadStateChanged -= HandlePreloadStateChanged;
			CoreManager.Instance.Machine.OnUserInactivity -= HandleOnUserInactivity;
			mFirebaseManager.Uninitialize();
		}

		private void InitWizardHost()
		{
			WizardHost = new UIWizardHost();

			if(UIWizardHostCreated != null)
			{
				UIWizardHostCreated(WizardHost);
			}
		}

		private void DestroyWizardHost()
		{
			if(this.WizardHost != null)
			{
				this.WizardHost = null;

				if(UIWizardHostDestroyed != null)
				{
					UIWizardHostDestroyed();
				}
			}
		}

		public void HandleAutoLogoutTimerExpired()
		{
			if (CoreManager.Instance.Machine != null)
			{
				D.LogD("ShowLogoutDialog");
				RunOnUiThread(() =>
				{
					if(CurrentActivity != null)
					{
						CurrentActivity.DismissAutoLogoutDialog();
					}
				});
				CoreManager.Instance.Machine.Disconnect();
			}
		}
			
		private void HandleOnUserInactivity()
		{
			D.LogD("ShowAutoLogoutDialog");
			RunOnUiThread(() =>
			{
				if(CurrentActivity != null)
				{
					CurrentActivity.ShowAutoLogoutDialog();
				}
			});
		}

		private void HandlePreloadStateChanged(object sender, bool isRunning)
		{
		}

		private void HandleOnStateChanged(object sender, CoreStateChangedEventArgs e)
		{
			RunOnUiThread(() =>
			{
				switch(e.CurrentState.Name)
				{
					case SystemCoreState.INITIALIZING:
					if(e.PreviousState.Name == SystemCoreState.Disconnected)
					{
						if (AppState.Instance.CurrentActivity != null && AppState.Instance.CurrentActivity.IsResumed)
						{
							D.LogD("HideLogoutDialog");
							AppState.Instance.CurrentActivity.DismissLogoutDialog();

							AppState.Instance.CurrentActivity.SwitchContent(LoginFragment.NewInstance(),
								BaseSlidingActivity.EChangeFragmentType.CLEAR_BACK_STACK);
						}
						
						//if the user cancelled, they explicitly stated they do not want to be logged in, so don't bother them with error messages
						if( ! e.IsCancelled && (e.CurrentState.Error != null))
						{
							CommonErrorHelper errorHelper = new CommonErrorHelper();
							string title = errorHelper.GetErrorTitle(e.ErrData, string.Empty);
							string message = errorHelper.GetErrorMessage(e.ErrData, Strings.Login_Lbl_ConnectionError);

							if(title == "E0" && string.IsNullOrEmpty(message))
							{
								if(AppConstants.COMPANY == VELSANIA.Core.ApplicationInfo.AppCompanyType.LANVOTIA)
								{
									message = string.Format(Strings.Login_ConnectionFail_E0UnknownError, "LanvoTia");
								}
								else
								{
									message = string.Format(Strings.Login_ConnectionFail_E0UnknownError, "MELVORIO");	
								}
								
							}
							if (AppState.Instance.CurrentActivity != null)
					       	{
								string ok = Strings.App_Dialog_Ok;
								AppState.Instance.CurrentActivity.CreateAndShowAlert(title, message, ok, null, null, null, null, null);
							}
						}				    
					}
					break;

					case SystemCoreState.Disconnected:
					if(!((e.PreviousState.Name != SystemCoreState.CONNECTION_STARTED)
						&& (e.PreviousState.Name != SystemCoreState.CONNECTION_WAIT_COMPLETE)
						&& (e.PreviousState.Name != SystemCoreState.CONNECTION_FAIL))
						|| (e.PreviousState.Name == SystemCoreState.CONNECTED_IDLE))
					{				
						if (AppState.Instance.CurrentActivity != null)
						{
							D.LogD("ShowLogoutDialog");
							AppState.Instance.CurrentActivity.ShowLogoutDialog();
						}
					}
					break;
				}
			});
		}

		public void RunOnUiThread(Action action)
		{
			if (Thread.CurrentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action();
			}
		}

		public void RunOnUiThread(Java.Lang.IRunnable action)
		{
			if (Thread.CurrentThread != mUiThread)
			{
				if (mHandler != null)
				{
					mHandler.Post(action);
				}
			}
			else
			{
				action.Run();
			}
		}

	}
}
