using System;
using Android.App;
using Android.Runtime;
using VELSANIA.UI;

namespace VELSANIA
{
    /// <summary>The app's process: it starts and ends the app's state.</summary>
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
        }

        public override void OnTerminate()
        {
            AppState.Instance.OnDestroy();
            base.OnTerminate();
        }
    }
}
