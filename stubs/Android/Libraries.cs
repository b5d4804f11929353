// Stand-ins for the phone's service libraries: Google Play services (Vision barcode camera, Tasks,
// Common), Firebase Messaging, Xamarin.Essentials and Microsoft AppCenter. There is no camera, push or
// crash service: the camera reports a QR text that the host feeds in (BarcodeDetector.Scan), the push
// token is made once per run, AppCenter does nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    // An already completed task; listeners are called on the next main-loop turn.
    public class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result, Java.Lang.Exception exception) { Result = result; Exception = exception; }

        public bool IsSuccessful => Exception == null;
        public Java.Lang.Object Result { get; }
        public Java.Lang.Exception Exception { get; }

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            Looper.Post(() => listener.OnComplete(this));
            return this;
        }
    }
}

namespace Android.Gms.Vision
{
    public abstract class Detector : Java.Lang.Object
    {
        IProcessor mProcessor;

        public void SetProcessor(IProcessor processor) => mProcessor = processor;

        public virtual void Release()
        {
            mProcessor?.Release();
            mProcessor = null;
        }

        internal bool Deliver(Java.Lang.Object item)
        {
            if (mProcessor == null)
                return false;
            var items = new SparseArray();
            items.Put(0, item);
            mProcessor.ReceiveDetections(new Detections(items));
            return true;
        }

        public interface IProcessor
        {
            void ReceiveDetections(Detections detections);
            void Release();
        }

        public class Detections : Java.Lang.Object
        {
            internal Detections(SparseArray items) { DetectedItems = items; }
            public SparseArray DetectedItems { get; }
        }
    }

    // A camera that sees only what the host feeds in; it delivers to its detector while started.
    public class CameraSource : Java.Lang.Object
    {
        internal static readonly List<CameraSource> Running = new List<CameraSource>();

        CameraSource(Detector detector) { Detector = detector; }

        internal Detector Detector { get; }

        public CameraSource Start(ISurfaceHolder surfaceHolder)
        {
            if (!Running.Contains(this))
                Running.Add(this);
            return this;
        }

        public void Stop() => Running.Remove(this);
        public void Release() => Stop();

        public class Builder : Java.Lang.Object
        {
            readonly Detector mDetector;
            public Builder(Context context, Detector detector) { mDetector = detector; }
            public Builder SetRequestedPreviewSize(int width, int height) => this;
            public CameraSource Build() => new CameraSource(mDetector);
        }
    }
}

namespace Android.Gms.Vision.Barcodes
{
    [Flags]
    public enum BarcodeFormat { AllFormats = 0, QrCode = 256 }

    public class Barcode : Java.Lang.Object
    {
        public string RawValue { get; set; }
    }

    public class BarcodeDetector : Detector
    {
        BarcodeDetector() { }

        // The host's camera: shows a QR code with this text to every started camera with a barcode
        // detector. Returns false when no camera is running.
        public static bool Scan(string text)
        {
            bool delivered = false;
            foreach (var camera in CameraSource.Running.ToList())
                if (camera.Detector is BarcodeDetector detector)
                    delivered |= detector.Deliver(new Barcode { RawValue = text });
            return delivered;
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder SetBarcodeFormats(BarcodeFormat format) => this;
            public BarcodeDetector Build() => new BarcodeDetector();
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        static readonly string sToken = Guid.NewGuid().ToString("N");

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Android.Gms.Tasks.Task GetToken() => new Android.Gms.Tasks.Task(sToken, null);
        public Android.Gms.Tasks.Task DeleteToken() => new Android.Gms.Tasks.Task(null, null);
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Android.App.Activity activity, Bundle bundle) { }
    }
}

namespace Microsoft.AppCenter
{
    public enum LogLevel { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7, None = 99 }

    public static class AppCenter
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;
        public static void Start(string appSecret, params Type[] services) { }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics { }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes { }
}
