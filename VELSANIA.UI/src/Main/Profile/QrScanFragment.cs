using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Vision;
using Android.Util;
using Android.Runtime;
using Android.Gms.Vision.Barcodes;

using Java.Lang;

using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Profile
{
	/// <summary>
	/// Qr Scan fragment
	/// </summary>
	public class QrScanFragment : BaseFragment, ISurfaceHolderCallback, Detector.IProcessor
	{

		/// <summary>
		/// Fires when a QR code is scanned
		/// </summary>
		public event Action<string> OnQrScan;
		
		#region View Members
		
		/// <summary>
		/// Camera surface view
		/// </summary>
		private SurfaceView surfaceView;
		
		/// <summary>
		/// Message1 text for where to find QRCODE
		/// </summary>
		private TextView txtMessage1;
		
		/// <summary>
		/// Message2 text for requesting QRCODE
		/// </summary>
		private TextView txtMessage2;
		
		/// <summary>
		/// Barcode Detection object
		/// </summary>
		private BarcodeDetector barcodeDetector;
		
		/// <summary>
		/// Camera source object
		/// </summary>
		private CameraSource cameraSource;
		
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="VELSANIA.UI.Main.Profile.QrScanFragment"/> class.
		/// </summary>
		public QrScanFragment()
		{
			// This is a transient scan screen without side menus. It is marked as non-content,
			// unlike the profile selector.
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = false;
		} // QrScanFragment
		
		#region UI Events
		
		/// <summary>
		/// Call this during onCreateView to finish setting up the fragment.
		/// </summary>
		/// <param name="inflater">Inflater.</param>
		/// <param name="viewGroup">View group.</param>
		/// <param name="bundle">Bundle.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.profile_editor_camera);
			
			surfaceView = view.FindViewById<SurfaceView>(Resource.Id.cameraView);
			txtMessage1 = view.FindViewById<TextView>(Resource.Id.txtMessage1);
			txtMessage2 = view.FindViewById<TextView>(Resource.Id.txtMessage2);
			
			txtMessage1.Text = Strings.ProfileEditor_CameraMessage1;
			txtMessage2.Text = Strings.ProfileEditor_CameraMessage2;
			
			// start camera.
			barcodeDetector = new BarcodeDetector.Builder(Android.App.Application.Context).SetBarcodeFormats(BarcodeFormat.QrCode).Build();
			// The detector is wired to the camera source, so frames from the preview are fed into
			// barcode detection. Only QR codes are detected.
			cameraSource = new CameraSource.Builder(Android.App.Application.Context, barcodeDetector).SetRequestedPreviewSize(640, 480).Build();
			surfaceView.Holder.AddCallback(this);
			barcodeDetector.SetProcessor(this);
			
			InitializeTitleBar();
			
			return view;
		} // OnCreateView
		
		/// <summary>
		/// Releases the camera source with its barcode detector; OnCreateView builds new ones when
		/// the screen is opened again.
		/// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();
			cameraSource.Release();
		} // OnDestroyView
		
		#endregion

		/// <summary>
		/// InitializeTitleBar for QR scan
		/// </summary>
		private void InitializeTitleBar()
		{
			TitleBarTitle = Strings.ProfileEditor_QrTitle;
		} // InitializeTitleBar

		#region SurfaceView Callback

		/// <summary>
		/// Camera Surface Changed
		/// </summary>
		/// <param name="holder">Holder.</param>
		/// <param name="format">Format.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height) { }
		
		/// <summary>
		/// Camera Surface created
		/// </summary>
		/// <param name="holder">Holder.</param>
		public void SurfaceCreated(ISurfaceHolder holder)
		{
			try
			{
				// The camera starts only once the surface exists. Any InvalidOperationException
				// thrown here is swallowed, so the preview simply stays blank.
				cameraSource.Start(surfaceView.Holder);
			}
			catch (System.InvalidOperationException)
			{
			}
		} // SurfaceCreated
		
		/// <summary>
		/// Camera Surface destroyed
		/// </summary>
		/// <param name="holder">Holder.</param>
		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			// Stops the camera when the surface goes away, so it is not left running after the
			// view is gone.
			cameraSource.Stop();
		} // SurfaceDestroyed

		#endregion
		
		#region IProcessor
		
		/// <summary>
		/// Barcode detected
		/// </summary>
		/// <param name="detections">Detections.</param>
		public void ReceiveDetections(Detector.Detections detections)
		{
			var qrcodes = detections.DetectedItems;
			
			if (qrcodes.Size() != 0)
			{
				// Detections arrive off the UI thread. Firing the event and popping the back stack
				// must happen on the UI thread.
				RunOnUiThread(() =>
				{
					// A code seen in several frames is reported once: after the first report the
					// screen is popped and no longer resumed.
					if (OnQrScan != null && IsResumed)
					{
						// Only the first detected code is reported. If there is no subscriber,
						// nothing is reported and the screen stays open.
						OnQrScan(((Barcode)qrcodes.ValueAt(0)).RawValue);		
						PopBackStack();
					}
				}, "");
			}
		} // ReceiveDetections
		
		/// <summary>
		/// Not used in this instance
		/// </summary>
		public void Release() 
		{ 
		} // Release
		
		#endregion

	} // QrScanFragment
} // VELSANIA.UI.Main.Profile
