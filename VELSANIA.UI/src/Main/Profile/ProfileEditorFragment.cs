/*
 * Edits one server profile's display name, address and optional saved credentials, either adding a
 * new profile (Data.Id is -1) or changing an existing one. Its state survives recreation through
 * the bundle and the managed-object store, and OnCreateView rebuilds Data when nothing was
 * restored. Each address edit restarts a two-second timer. When the timer fires, it builds a URL,
 * shows an error icon if the URL is malformed, or else sends a background HTTP GET whose
 * completion event sets a check or error icon. A QR scan result is handed back through shared
 * preferences and read into the address field in OnResume. Saving goes through
 * ServerProfileController, raises ProfileEditorUpdated and pops the back stack.
 */
namespace VELSANIA.UI.Main.Profile
{
	using System;
	using System.Net;
	using System.Threading;
	using System.Threading.Tasks;
	using Manifest = Android.Manifest;
	using Android.App;
	using Android.Content;
	using Android.Content.PM;
	using Android.OS;
	using Android.Runtime;
	using Android.Text;
	using Android.Views;
	using Android.Views.InputMethods;
	using Android.Widget;
	using VELSANIA.Core;
	using VELSANIA.Core.DataProvider.Net;
	using VELSANIA.Core.Main.Profile.Controller;
	using VELSANIA.Core.Main.Profile.Model;
	using VELSANIA.Core.Resources.Strings;
	using AndroidX.Core.App;
	using AndroidX.Core.Content;
	using static AndroidX.Preference.PreferenceManager;

	public class ProfileEditorFragment : BaseFragment, ActivityCompat.IOnRequestPermissionsResultCallback
	{
		/// <summary>
		/// These are the bundle keys written in OnSaveInstanceState and read back in OnCreate and
		/// OnCreateView.
		/// </summary>
		private const string MODE = "Mode";
		private const string ID = "Id";
		private const string DISPLAY_NAME = "DisplayName";
		private const string URI = "Uri";
		private const string USERNAME = "Username";
		private const string PASSWORD = "Password";
		private const string SAVE_AUTH = "SaveAuth";
		private const string DATA = "Data";
		private const string FOCUS_ID = "FocusId";
		/// <summary>
		/// The request code passed to RequestPermissions; OnRequestPermissionsResult ignores any
		/// other code.
		/// </summary>
		public static readonly int REQUEST_CAMERA_PERMISSION = 1;

		public enum DataMode { Add, Edit };

		// UI Controls
		private EditText mDisplayNameTextView;
		private EditText mAddressTextView;        
		private LinearLayout mLytCredentials;
		private EditText mUsernameTextView;        
		private EditText mPasswordTextView;        
		private CheckBox mSaveAuthCheckBox;
		private ImageButton mSaveButton;
		private ImageView mQrScanButton;

		/// <summary>
		/// Data is the profile being edited; an Id of -1 marks a new profile, which GetMode reports
		/// as Add.
		/// </summary>
		private ServerProfileTable Data { get; set; }
		/// <summary>
		/// DataSavedId is the handle returned by SaveManagedObject. It is used to restore Data in
		/// OnCreate and to release it in OnDestroy.
		/// </summary>
		private int DataSavedId { get; set; }
		/// <summary>
		/// A value of -1 means no focus was saved, so OnResume focuses the display name field.
		/// </summary>
		private int mFocusId = -1;

		// Event delegate
		public event Action ProfileEditorUpdated;
		public event Action ProfileEditorClosed;

		// Create a new instance of this fragment
		public static ProfileEditorFragment NewInstance(ServerProfileTable data = null)
		{
			// When data is null, OnCreateView starts an empty Add profile, or rebuilds one from
			// the saved bundle.
			return new ProfileEditorFragment { Data = data };
		}

		/// <summary>
		/// mAccessGranted holds the camera permission state, refreshed in OnResume and in
		/// OnRequestPermissionsResult; the QR button reads it.
		/// </summary>
		bool mAccessGranted;
		QrScanFragment mQrScanFragment = new QrScanFragment();
		WaHttpClient waHttpClient;
		Timer urlValidationTimer;

		public ProfileEditorFragment()
		{
			this.HasLeftMenu = false;
			this.HasRightMenu = false;
			this.HasTitle = true;
			this.IsContentFragment = true;
			mAccessGranted = false;
			waHttpClient = new WaHttpClient();
			// A due time and period of -1 (Timeout.Infinite) create the timer disabled, so it only
			// fires once a text change arms it.
			urlValidationTimer = new Timer(OnValidateUrl, null, -1, -1);
		}

		// Save instance state
		public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
			// Save State
			var mode = this.GetMode();
			// The mode is saved as its name and read back with Enum.Parse in OnCreateView.
			bundle.PutString(MODE, mode.ToString());
			bundle.PutString(DISPLAY_NAME, mDisplayNameTextView.Text);
			bundle.PutString(URI, mAddressTextView.Text);
			bundle.PutBoolean(SAVE_AUTH, mSaveAuthCheckBox.Checked);
			// The profile object itself goes to the managed-object store, and only its handle goes
			// into the bundle.
			DataSavedId = this.SaveManagedObject(bundle, Data, DataSavedId);
			bundle.PutInt(DATA, DataSavedId);

			// The focused control's id is captured so that OnResume can put focus and the keyboard
			// back on it.
			if(Activity != null)
			{
				if(Activity.CurrentFocus != null)
					mFocusId = Activity.CurrentFocus.Id;
			}
			else if(View != null)
				mFocusId = View.FindFocus().Id;
			bundle.PutInt(FOCUS_ID, mFocusId);

			// In Edit mode the id and credentials come from Data, not from the text fields.
			// OnCreateView uses them to rebuild the profile if restoring Data yields null.
			if(mode == DataMode.Edit)
			{
				bundle.PutInt(ID, Data.Id.Value);
				bundle.PutString(USERNAME, Data.Username);
				bundle.PutString(PASSWORD, Data.Password);
			}
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if(savedInstanceState != null)
			{
				mFocusId = savedInstanceState.GetInt(FOCUS_ID);
				DataSavedId = savedInstanceState.GetInt(DATA);
				// Data restored here makes OnCreateView skip its rebuild and bind the restored
				// profile directly.
				Data = (ServerProfileTable)this.RestoreManagedData(savedInstanceState, DataSavedId);
			}

			// Prepare QR Scan fragment
			mQrScanFragment.OnQrScan += OnHandleQrScan;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Releases the stored profile so the managed-data manager can drop it.
			this.FragmentsManagedDataManager.UnregisterUsage(DataSavedId);
			// Close QR scan fragment
			mQrScanFragment.OnQrScan -= OnHandleQrScan;
			// A pending address check does not fire after the editor is gone.
			urlValidationTimer.Dispose();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			// This fragment is based on the base class, with control input directly specified
			var root = this.CreateView(inflater, viewGroup, bundle, Resource.Layout.profile_editor);			

            InitializeTitleBar();
            mDisplayNameTextView = root.FindViewById<EditText>(Resource.Id.profile_editor_txt_displayname);
            mDisplayNameTextView.Hint = Strings.ProfileEditor_Lbl_DisplayNameHint;
			mAddressTextView = root.FindViewById<EditText>(Resource.Id.profile_editor_txt_server);
			mAddressTextView.Hint = Strings.ProfileEditor_Lbl_AddressHint;
            // Every keystroke in the address field restarts URL validation through the timer.
            mAddressTextView.TextChanged += OnHandleAddressTextViewTextChanged;
			mLytCredentials = root.FindViewById<LinearLayout>(Resource.Id.profile_editor_lyt_credentials);
			mUsernameTextView = root.FindViewById<EditText>(Resource.Id.profile_editor_txt_username);
			mPasswordTextView = root.FindViewById<EditText>(Resource.Id.profile_editor_txt_password);
			mSaveAuthCheckBox = root.FindViewById<CheckBox>(Resource.Id.profile_editor_chk_saveauthentication);
            mSaveAuthCheckBox.Text = Strings.ProfileEditor_Lbl_SaveAuthentication;
			mQrScanButton = root.FindViewById<ImageView>(Resource.Id.profile_qr_scan);

            TextView profileLabel = root.FindViewById<TextView>(Resource.Id.profile_editor_lbl_profile);
            profileLabel.Text = Strings.ProfileEditor_Lbl_Profile;
            TextView displayNameLable = root.FindViewById<TextView>(Resource.Id.profile_editor_lbl_displayname);
            displayNameLable.Text = Strings.ProfileEditor_Lbl_DisplayName;
            TextView addressLabel = root.FindViewById<TextView>(Resource.Id.profile_editor_lbl_server);
            addressLabel.Text = Strings.ProfileEditor_Lbl_Address;
            TextView optionLabel = root.FindViewById<TextView>(Resource.Id.profile_editor_lbl_option);
            optionLabel.Text = Strings.ProfileEditor_Lbl_Option;
            TextView usernameLabel = root.FindViewById<TextView>(Resource.Id.profile_editor_lbl_username);
            usernameLabel.Text = Strings.ProfileEditor_Lbl_Username;
            TextView passwordLabel = root.FindViewById<TextView>(Resource.Id.profile_editor_lbl_password);
            passwordLabel.Text = Strings.ProfileEditor_Lbl_Password;

            // Setup view based on editing mode
            if(Data == null)
			{
                if(bundle == null)
                {
                    Data = new ServerProfileTable
                    {
                        Id = -1,
                        DisplayName = string.Empty,
                        Uri = string.Empty,
                        Username = string.Empty,
                        Password = string.Empty,
                        SaveAuth = false
                    };
                }
                else
                {
                    // A missing mode defaults to Add, and Add forces Id to -1, so GetMode keeps
                    // reporting Add after recreation.
                    DataMode mode = (DataMode)Enum.Parse(typeof(DataMode), bundle.GetString(MODE, DataMode.Add.ToString()));
                    Data = new ServerProfileTable
                    {
                        Id = mode == DataMode.Add ? -1 : bundle.GetInt(ID, -1),
						DisplayName = bundle.GetString(DISPLAY_NAME, string.Empty),
						Uri = bundle.GetString(URI, string.Empty),
						Username = bundle.GetString(USERNAME, string.Empty),
						Password = bundle.GetString(PASSWORD, string.Empty),
                        SaveAuth = bundle.GetBoolean(SAVE_AUTH, false)
                    };
                }
            }
            mDisplayNameTextView.Text = Data.DisplayName;
            mAddressTextView.Text = Data.Uri;
			mSaveAuthCheckBox.Checked = Data.SaveAuth;
			// The credentials block is shown only when saving authentication is enabled.
			mLytCredentials.Visibility = Data.SaveAuth ? ViewStates.Visible : ViewStates.Gone;
            mUsernameTextView.Text = Data.Username;
            mPasswordTextView.Text = Data.Password;
			// The handler is attached after Checked is set above, so loading the saved value does
			// not clear fields or pop the keyboard.
			mSaveAuthCheckBox.CheckedChange += HandleSaveAuthCheckedChanged;

			// The QR button is hidden for the BDPig app and below Lollipop (API 21); otherwise
			// tapping it starts scanning.
			if((VELSANIA.Core.CoreManager.Instance.IsBDPigApp()) || (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Lollipop))
				mQrScanButton.Visibility = ViewStates.Gone;
			else
			{
				mQrScanButton.Visibility = ViewStates.Visible;
				mQrScanButton.Click += OnHandleQrScanning;
			}

			return root;
		}

		void OnHandleAddressTextViewTextChanged(object sender, TextChangedEventArgs e)
		{
			// Empty text disables the timer. Any other text re-arms it for 2000 ms, so validation
			// only runs after two seconds without typing. For example, typing five characters one
			// second apart leads to a single check two seconds after the last one.
			if(string.IsNullOrEmpty(e.Text.ToString()))
			{
				urlValidationTimer.Change(-1, -1);// Disable
			}
			else
			{
				// Start counter for 2 secs
				urlValidationTimer.Change(2000, -1);// Enable after 2s
			}

			// Reset icon when user keyin url address
			mAddressTextView.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
		}

		private async Task TestConnection(Uri requestUri)
        {
            WebHeaderCollection headers = new WebHeaderCollection();
            // The request carries its own target as a validateURL header.
            headers.Add("validateURL", requestUri.AbsoluteUri);
			// The result is not awaited into a value here. It arrives through
			// OnOperationCompleted, which only reaches OnHandleWaHttpCompleted while the fragment
			// is resumed.
			await waHttpClient.GetAsync(requestUri, headers, null);
        }

        void OnHandleWaHttpCompleted(object sender, HttpRequestCompleteEventArgs e)
		{
			// The request was started from Task.Run, so view updates are marshalled back to the UI
			// thread.
			RunOnUiThread(() =>
			{
				if(!e.IsSuccess)
				{
					// A 401 response still shows the check icon because the server did answer, and
					// only asked for credentials. Any other failure shows the error icon.
					if(e.StatusCode == HttpStatusCode.Unauthorized)
					{
						mAddressTextView.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_check, 0);
					}
					else
					{
						mAddressTextView.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_error, 0);
					}
				}
				else
				{
					mAddressTextView.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_check, 0);
				}
			}, "");
		}

		private void OnHandleQrScanning(object sender, EventArgs e)
		{
			// Without camera permission, the tap only requests it, and the user must tap again
			// after granting it to open the scanner.
			if(mAccessGranted)
				ParentActivity.SwitchContent(mQrScanFragment, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
			else
				RequestCameraPermission();
		}

		private void OnHandleQrScan(string result)
		{
			// The scan result is parked in shared preferences rather than written to the view.
			// OnResume copies it into the address field when the editor comes back.
			var sharedPref = GetDefaultSharedPreferences(Context);
			var editor = sharedPref.Edit();
			editor.PutString("urladdress", result);
			editor.Commit();
		}

		public override void OnDestroyView()
		{
			// These handlers are removed with the view, because OnCreateView attaches them again
			// to new controls.
			mSaveAuthCheckBox.CheckedChange -= HandleSaveAuthCheckedChanged;
			mAddressTextView.TextChanged -= OnHandleAddressTextViewTextChanged;
			base.OnDestroyView();
		}

		public override void OnResume()
		{
			base.OnResume();
			if(mFocusId == -1)
			{
				mDisplayNameTextView.RequestFocus();
				ParentActivity.ShowSoftKeyboard(mDisplayNameTextView);
			}
			else
			{
				var focusedView = View.FindViewById(mFocusId);
				if(focusedView != null)
				{
					focusedView.RequestFocus();
					ParentActivity.ShowSoftKeyboard(focusedView);
				}
			}

			// The permission can change while the fragment is paused, so it is re-read on each
			// resume.
			mAccessGranted = ContextCompat.CheckSelfPermission(Context, Manifest.Permission.Camera) == Permission.Granted;

			var sharedPref = GetDefaultSharedPreferences(Context);
			var url = sharedPref.GetString("urladdress", null);
			// The parked QR result is used once and then overwritten with an empty string, so
			// later resumes do not replace what the user typed. Setting Text also triggers a URL
			// validation.
			if(!string.IsNullOrEmpty(url))
			{
				mAddressTextView.Text = url;
				// Clear values
				var editor = sharedPref.Edit();
				editor.PutString("urladdress", string.Empty);
				editor.Commit();
			}

			// The completion handler is subscribed only between OnResume and OnPause, so results
			// arriving while paused do not touch the views.
			waHttpClient.OnOperationCompleted += OnHandleWaHttpCompleted;
		}

		public override void OnPause()
		{
			base.OnPause();
			waHttpClient.OnOperationCompleted -= OnHandleWaHttpCompleted;
			ParentActivity.HideSoftKeyboard(View);
		}

		protected override void OnClosed(EventArgs e)
		{
			if(this.ProfileEditorClosed != null)
				this.ProfileEditorClosed();
			base.OnClosed(e);
		}

		// HANDLERS
		private void HandleSaveButtonClicked(object sender, EventArgs e)
		{
			// Only the address is required; a blank or whitespace-only address shows a toast and
			// nothing is saved.
			if(!this.HasData())
			{
                this.ShowValidationError();
				return;
			}

			SaveProfile();

			// ProfileEditorUpdated is raised even when SaveProfile returned early because nothing
			// changed.
			if(this.ProfileEditorUpdated != null)
				this.ProfileEditorUpdated();

			// Close
			this.PopBackStack();
		}

		void HandleSaveAuthCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
            mLytCredentials.Visibility = (e.IsChecked) ? ViewStates.Visible : ViewStates.Invisible;
			if(!e.IsChecked)
			{
				// Clear
				mPasswordTextView.Text = mUsernameTextView.Text = string.Empty;
			}
			else
			{
				mUsernameTextView.RequestFocusFromTouch();
				var keyboard = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
				keyboard.ShowSoftInput(mUsernameTextView, ShowFlags.Implicit);
			}
		}

		/// <summary>
		/// Initializes the title bar.
		/// </summary>
		private void InitializeTitleBar()
		{
			this.TitleBarTitle = Strings.Profile_Title;
			// The save action in the title bar is the only path to HandleSaveButtonClicked.
			this.mSaveButton = this.TitleBarView.AddActionItem(Resource.Id.ProfileEditor_Menu_Save, Resource.Drawable.ic_menu_save, Strings.General_Menu_Save, this.HandleSaveButtonClicked);
		}

		// PRIVATE METHODS
		/// <summary>
		/// Gets the mode.
		/// </summary>
		/// <returns>The mode.</returns>
		private DataMode GetMode()
		{
			// After an Add, SaveProfile replaces the -1 with the new id, so later calls report
			// Edit.
			return this.Data.Id == -1 ? DataMode.Add : DataMode.Edit;
		}

		/// <summary>
		/// Determines whether ther is data to save or update.
		/// </summary>
		/// <returns><c>true</c> if this instance has data; otherwise, <c>false</c>.</returns>
		private bool HasData()
		{
			// Trim makes an address of only spaces count as empty.
			if(mAddressTextView.Text.Trim().Length > 0)
                return true;

            return false;
		}

		/// <summary>
		/// Shows the validation error.
		/// </summary>
		private void ShowValidationError()
		{
			Toast.MakeText(Context, Strings.login_invalid_url, ToastLength.Short).Show();
		}

		/// <summary>
		/// Saves the profile.
		/// </summary>
		private void SaveProfile()
		{
			// The display name and address are trimmed, but the username and password are compared
			// and stored exactly as typed.
			var displayName = mDisplayNameTextView.Text.Trim();
            var uri = mAddressTextView.Text.Trim();
			var saveAuth = mSaveAuthCheckBox.Checked;
			var username = mUsernameTextView.Text;
			var password = mPasswordTextView.Text;

			// If every field matches Data, nothing is written and no toast is shown.
			if(this.Data.DisplayName == displayName
               && Data.Uri == uri
			   && Data.SaveAuth == saveAuth
			   && Data.Username == username
               && Data.Password == password)
			{
                // Nothing change, so exit
                return;
			}
			else
			{
				this.Data.DisplayName = displayName;
				this.Data.Uri = uri;
				this.Data.SaveAuth = saveAuth;
				this.Data.Username = username;
				this.Data.Password = password;

				ServerProfileController controller = new ServerProfileController();
				if(GetMode() == DataMode.Add)
				{
					// Create profile
					this.Data.Id = null;
					this.Data.Id = controller.Add(this.Data);

					// Set default active profile
					var settings = CoreManager.Instance.AppSettings;
					settings.SelectedServerProfileId = this.Data.Id.Value;
					settings.Update();
				}
				else
				{
					// On Edit, a profile without saved authentication is written with empty
					// credentials.
					if(!this.Data.SaveAuth)
					{
						this.Data.Username = string.Empty;
						this.Data.Password = string.Empty;
					}
					// Update
					controller.Edit(this.Data.Id.Value, this.Data);
				}

                // Display user notification
                Toast.MakeText(Context, Strings.ProfileEditor_Toast_Save, ToastLength.Short).Show();
			}
		}

		private void RequestCameraPermission()
		{
			// For Camera preview to work Camera permissions must be granted before showing the Camera input
			// The requested permission must match the permission declared in the package manifest

			// Check to see if we already have the permission
			if(ContextCompat.CheckSelfPermission(Context, Manifest.Permission.Camera) == Permission.Granted)
				return;

			// The outcome is delivered to OnRequestPermissionsResult with
			// REQUEST_CAMERA_PERMISSION.
			RequestPermissions(new string[]{Manifest.Permission.Camera}, REQUEST_CAMERA_PERMISSION);
			return;
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			if(requestCode != REQUEST_CAMERA_PERMISSION)
				return;

			// Access counts as granted only when there is exactly one result and it is Granted.
			// Otherwise a toast explains that the camera permission is needed.
			if((grantResults.Length != 1) || (grantResults[0] != Permission.Granted))
			{
				Toast.MakeText(Context, Strings.ProfileEditor_CameraPermission, ToastLength.Long).Show();
				mAccessGranted = false;
			}
			else
				mAccessGranted = true;
		}

		private void OnValidateUrl(Object state)
		{
			var uri_string = string.Format("{0}/wa/info", mAddressTextView.Text);
			// Text that already starts with "http" keeps its own scheme; the "https" test is
			// covered by the "http" prefix.
			if(!uri_string.StartsWith("http") && !uri_string.StartsWith("https"))
			{
				uri_string = System.Uri.UriSchemeHttp + "://" + uri_string;
			}

            // A string that fails to parse as an absolute URI gets the error icon and no request.
            // A valid one clears the icon and sends the test request.
            bool isValidUrl = Uri.TryCreate(uri_string, UriKind.Absolute, out var uri);
			if(!isValidUrl)
			{
				RunOnUiThread(() =>
				{
					mAddressTextView.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_error, 0);
				}, "");
			}
			else
			{
				RunOnUiThread(() =>
				{
					mAddressTextView.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
				}, "");

				// The discarded task is not awaited, and the result comes back through the
				// completion event.
				_ = Task.Run(() => TestConnection(uri));
			}
		}
	}
}
