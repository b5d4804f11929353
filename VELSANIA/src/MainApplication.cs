using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using VELSANIA.Plugins.Alarm.UI.Services;
using VELSANIA.UI;

namespace VELSANIA
{
    /// <summary>The app's process: it starts and ends the app's state, and starts the alarm service.</summary>
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            AppState.Instance.OnCreate(this);
            StartService(new Intent(this, typeof(AlarmService)));
        }

        public override void OnTerminate()
        {
            AppState.Instance.OnDestroy();
            base.OnTerminate();
        }
    }
}
