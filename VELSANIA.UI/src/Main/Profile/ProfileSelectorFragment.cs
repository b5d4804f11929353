using System;
using System.Linq;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;

using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;

namespace VELSANIA.UI.Main.Profile
{
	/// <summary>
	/// Profile selector fragment
	/// </summary>
	public class ProfileSelectorFragment : BaseFragment
	{
		/// <summary>
		/// Fires when a profile is selected 
		/// </summary>
		public event Action ProfileSelectorSelected;
		
		/// <summary>
		/// Fires when a profile selector is close 
		/// </summary>
		public event Action ProfileSelectorClosed;
		
		#region View Members
		
		/// <summary>
		/// Profile selector list view
		/// </summary>
		private ListView mProfileSelectorList;
		
		/// <summary>
		/// No profiles label
		/// </summary>
		private TextView mNoProfilesLabel;
		
		#endregion

		#region Member Classes
		
		/// <summary>
		/// Server profile controller
		/// </summary>
		private ServerProfileController mController;
		
		/// <summary>
		/// Profile Editor
		/// </summary>
		private ProfileEditorFragment mProfileEditorFragment;
		
		/// <summary>
		/// Alert dialog
		/// </summary>
		private AlertDialogFragment mAlertFragment;
		
		#endregion
		#region Members Variables
		
		/// <summary>
		/// Property for profile list
		/// </summary>
		private List<ServerProfileTable> mProfiles;
		public List<ServerProfileTable> Profiles
		{
			get
			{
				return mProfiles;
			}
			set
			{
				if (mProfiles != value)
				{
					mProfiles = value;
				}
			}
		}
		
		/// <summary>
		/// Profiles list saved Id
		/// </summary>
		private int ProfilesSavedId { get; set; }
		
		
		/// <summary>
		/// True for the first time or when profiles count is zero.
		/// </summary>
		private bool mShowHelpDialog = true;
		
		/// <summary>
		/// True if refresh for the first time.
		/// </summary>
		private bool mIsFirstTime = true;
		
		/// <summary>
		/// Profile selector's Index Position in ListView.
		/// </summary>
		private int mListIndex = 0;
		
		/// <summary>
		/// Profile selector's Top Position in ListView.
		/// </summary>
		private int mListTop = 0;
		
		#endregion

		#region Constructors
		
		/// <summary>
		/// Create a new instance of profile selector fragment
		/// </summary>
		/// <returns>Profile selector fragment instance</returns>
		public static ProfileSelectorFragment NewInstance()
		{
			return new ProfileSelectorFragment();
		} // NewInstance
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VELSANIA.UI.Main.Profile.ProfileSelectorFragment"/> class.
		/// </summary>
		public ProfileSelectorFragment()
		{
			HasLeftMenu = false;
			HasRightMenu = false;
			HasTitle = true;
			IsContentFragment = true;
		} // ProfileSelectorFragment
		
		#endregion

	    #region Overrides
		
		/// <summary>
		/// Raises the save instance state event.
		/// </summary>
		/// <param name="outState">The out state.</param>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			
			outState.PutBoolean("mShowHelpDialog", mShowHelpDialog);
			outState.PutBoolean("mIsFirstTime", mIsFirstTime);
			outState.PutInt("mListIndex", mListIndex);
			outState.PutInt("mListTop", mListTop);
			// The profile list is stored through the managed-object store rather than the bundle.
			// Only its id goes into the bundle and is used to restore the list later.
			ProfilesSavedId = this.SaveManagedObject(outState, Profiles, ProfilesSavedId);
			outState.PutInt("ProfilesSavedId", ProfilesSavedId);
		} // OnSaveInstanceState

		/// <summary>
		/// Raises the create event.
		/// </summary>
		/// <param name="savedInstanceState">The bundle.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
			if (savedInstanceState != null)
			{
				mShowHelpDialog = savedInstanceState.GetBoolean("mShowHelpDialog");
				mIsFirstTime = savedInstanceState.GetBoolean("mIsFirstTime");
				mListIndex = savedInstanceState.GetInt("mListIndex");
				mListTop = savedInstanceState.GetInt("mListTop");
				ProfilesSavedId = savedInstanceState.GetInt("ProfilesSavedId");
				// Restores the list saved under this id. OnDestroy unregisters the same id.
				Profiles = (List<ServerProfileTable>) RestoreManagedData(savedInstanceState, ProfilesSavedId);
			}	

			mController = new ServerProfileController();
		} // OnCreate

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			// Releases the managed data slot that was registered when the state was saved.
			FragmentsManagedDataManager.UnregisterUsage(ProfilesSavedId);
		} // OnDestroy

		/// <summary>
		/// Call this during onCreateView to finish setting up the fragment.
		/// </summary>
		/// <param name="inflater">The inflater.</param>
		/// <param name="viewGroup">The view group.</param>
		/// <param name="bundle">The bundle.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
		{
			var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.profile_selector);
			
			mProfileSelectorList = view.FindViewById<ListView>(Resource.Id.profile_selector_list);
			mProfileSelectorList.ScrollStateChanged += HandleScrollStateChanged; 
			mNoProfilesLabel = view.FindViewById<TextView>(Resource.Id.profile_selector_lbl_noprofiles);
			mNoProfilesLabel.Text = Strings.ProfileSelector_Lbl_NoProfiles;
			
			InitializeTitleBar();
			
			return view;
		} // OnCreateView

		/// <summary>
		/// Raises the destroy view event.
		/// </summary>
		public override void OnDestroyView()
		{
			// Detaching this handler stops the destroyed list view from keeping the fragment alive
			// through the event.
			mProfileSelectorList.ScrollStateChanged -= HandleScrollStateChanged; 
			base.OnDestroyView();
		} // OnDestroyView
		
		/// <summary>
		/// Raises the resume event.
		/// </summary>
		public override void OnResume()
		{
			base.OnResume();
			
			if (mIsFirstTime)
			{
				// Profiles are reloaded from the controller only on the first show or after an
				// edit or delete. Otherwise the restored or cached list is reused, so scroll
				// position is kept.
				Profiles = mController.GetData();
			}
			
			UpdateUiProfiles();
		} // OnResume
		
		/// <summary>
		/// Raises the pause event
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			
			if (mAlertFragment != null)
			{
				ParentActivity.DismissAlertDialog(mAlertFragment);
			}
		} // OnPause
		
		/// <summary>
		/// Possibly fire a closed event
		/// </summary>
		/// <param name="e">args</param>
		protected override void OnClosed(EventArgs e)
		{
			if (ProfileSelectorClosed != null)
			{
				ProfileSelectorClosed();
			}
			base.OnClosed(e);
		} // OnClosed 
		
		#endregion
		
		#region Title Bar 
		
		/// <summary>
		/// Profile Selector Title bar add action
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="arg">The argument</param>
		private void OnProfileSelectorAdd(object sender, EventArgs arg)
		{
			if (mController.IsMaxProfileReached()) // check if max reached
			{				
				var message = string.Format(Strings.ProfileSelector_Error_MaxProfile, ServerProfileController.MAX_PROFILES);
				
				ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
					message, 
					Strings.App_Dialog_Ok, 
					null, 
					null,
					null,
					null,
					null);
				
				return;
			}
			
			mProfileEditorFragment = ProfileEditorFragment.NewInstance(null);
			mProfileEditorFragment.ProfileEditorUpdated += HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed += HandleProfileEditorClosed;
			// The editor goes on the back stack. Its events set mIsFirstTime, which makes the next
			// OnResume reload the profiles.
			ParentActivity.SwitchContent(mProfileEditorFragment, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
		} // OnProfileSelectorAdd
		
		#endregion

		/// <summary>
		/// Profile selection handler 
		/// </summary>
		/// <param name="view">The view</param>
		/// <param name="adapter">The adapter</param>
		/// <param name="position">The position</param>
		private void HandleOnRadioSelected(View view, BaseAdapter adapter, int position)
		{
			((ProfileSelectorListAdapter)adapter).SelectRow(position);
			var profile = adapter.GetItem(position).ToNetObject<ServerProfileTable>();
			mController.SetSelectedProfile(profile);
			adapter.NotifyDataSetChanged();
			
			if (ProfileSelectorSelected != null)
			{
				ProfileSelectorSelected();
			}
		} // HandleOnRadioSelected 
		
		/// <summary>
		/// Handles the profile editor updated event.
		/// </summary>
		private void HandleProfileEditorUpdated()
		{
			// Both handlers are removed after an update, so an editor instance never fires into
			// this fragment twice.
			mProfileEditorFragment.ProfileEditorUpdated -= HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed -= HandleProfileEditorClosed;
			// Forces OnResume to reload the profiles and jump to the selected one.
			mIsFirstTime = true;
		} // HandleProfileEditorUpdated 
		
		/// <summary>
		/// Handles the profile editor closed event.
		/// </summary>
		private void HandleProfileEditorClosed()
		{
			mProfileEditorFragment.ProfileEditorUpdated -= HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed -= HandleProfileEditorClosed;
		} // HandleProfileEditorClosed
		
		/// <summary>
		/// Profile editing handler 
		/// </summary>
		/// <param name="view">The view</param>
		/// <param name="adapter">The adapter</param>
		/// <param name="position">The position</param>
		private void HandleOnEditButtonTapped(View view, BaseAdapter adapter, int position)
		{
			var profile = adapter.GetItem(position).ToNetObject<ServerProfileTable>();
			mProfileEditorFragment = ProfileEditorFragment.NewInstance(profile);
			mProfileEditorFragment.ProfileEditorUpdated += HandleProfileEditorUpdated;
			mProfileEditorFragment.ProfileEditorClosed += HandleProfileEditorClosed;
			ParentActivity.SwitchContent(mProfileEditorFragment, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
		} // HandleOnEditButtonTapped 
		
		/// <summary>
		/// Profile deleting handler 
		/// </summary>
		/// <param name="view">The view</param>
		/// <param name="adapter">The adapter</param>
		/// <param name="position">The position</param>
		private void HandleOnDeleteButtonTapped(View view, BaseAdapter adapter, int position)
		{
			EventHandler<DialogClickEventArgs> yesHandler = (sender, e) =>
			{
				// The item is read when Yes is tapped, using the position captured from the
				// original tap.
				var profileToDelete = adapter.GetItem(position).ToNetObject<ServerProfileTable>();
				mController.Delete(profileToDelete);
				
				var dialog = sender as IDialogInterface;
				dialog.Dismiss();
				
				Profiles = mController.GetData();
				// The list is reloaded right away. Setting the first-time flag makes it scroll to
				// the selected profile again instead of the old scroll offset.
				mIsFirstTime = true;
				UpdateUiProfiles();
			};
			
			EventHandler<DialogClickEventArgs> noHandler = (sender, e) =>
			{
				var dialog = sender as IDialogInterface;
				dialog.Dismiss();
			};
			
			ParentActivity.CreateAndShowAlert("BigFarmNet Layer",
			                                           Strings.ProfileSelector_Delete_Confirmation,
			                                           Strings.App_Dialog_Yes, 
			                                           yesHandler,
			                                           Strings.App_Dialog_No, 
			                                           noHandler,
			                                           null,
			                                           null);
		} // HandleOnDeleteButtonTapped 
		#region UI Handlers

		/// <summary>
		/// Handles the scroll state changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void HandleScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
		{
			if (e.ScrollState == Android.Widget.ScrollState.Idle)
			{
				// The scroll position is recorded only when scrolling settles. It is used to
				// restore the view when the data was not reloaded.
				mListIndex = GetListViewScrollPosition(mProfileSelectorList, out mListTop);
			}
		} // HandleScrollStateChanged

		#endregion  
		
		/// <summary>
		/// Update UI
		/// </summary>
		private void UpdateUiProfiles()
		{
			RunOnUiThread(() =>
			{
				if (Profiles != null)
				{
					var setting = Core.CoreManager.Instance.AppSettings;
					var profile = Profiles.FirstOrDefault(p => p.Id == setting.SelectedServerProfileId);
					// -1 means no profile in the list matches the selected id from the settings.
					// In that case no row is selected and the list does not jump.
					var selectedPosition = profile == null ? -1 : Profiles.IndexOf(profile);
					var adapter = new ProfileSelectorListAdapter(Activity, Profiles.ToArray(), selectedPosition);
					adapter.OnRadioSelected += HandleOnRadioSelected;
					adapter.OnEditButtonTapped += HandleOnEditButtonTapped;
					adapter.OnDeleteButtonTapped += HandleOnDeleteButtonTapped;
					mProfileSelectorList.Adapter = adapter;
					
					if (mIsFirstTime)
					{
						if (selectedPosition >= 0)
						{
							mProfileSelectorList.SetSelection(selectedPosition);
						}
						
						mIsFirstTime = false;
					}
					else
					{
						SetListViewScrollPosition(mProfileSelectorList, mListIndex, mListTop);	
					}
					
					mNoProfilesLabel.Visibility = Profiles.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
					
					// While profiles are loaded, the help dialog reappears every time the list is
					// empty. mShowHelpDialog is not cleared on this path.
					if (mShowHelpDialog && Profiles.Count == 0)
					{
						ShowHelpDialog();
					}
				}
				else 
				{
					if (mShowHelpDialog)
					{
						// With a null list, the help dialog is shown at most once.
						mShowHelpDialog = false;
						ShowHelpDialog();
					}
				}	
			}, "");
		} // UpdateUiProfiles
		
		/// <summary>
		/// InitializeTitleBar for profile selector
		/// </summary>
		private void InitializeTitleBar()
		{
			TitleBarTitle = Strings.Profile_Title;		
			TitleBarView.AddActionItem(Resource.Id.ProfileSelector_Menu_Add, Resource.Drawable.ic_menu_add, Strings.ProfileSelector_Menu_Add, OnProfileSelectorAdd);
		}  // InitializeTitleBar
		#region Helper Methods

		/// <summary>
		/// Used to load alert dialog and set click handler to display the next Pop up dialog.
		/// </summary>
		private void ShowHelpDialog()
		{
			// Any help dialog that is already open is dismissed first, so repeated calls do not
			// stack dialogs.
			if (mAlertFragment != null)
			{
				if (ParentActivity != null)
				{
					ParentActivity.DismissAlertDialog(mAlertFragment);
				}
			}
			
			if (Activity != null)
			{
				var title = Strings.ProfileSelector_NoProfile_Help_Title;
				
				var customLayout = Activity.LayoutInflater.Inflate(Resource.Layout.profile_selector_empty_help_dialog, null);
				var msg1 = customLayout.FindViewById(Resource.Id.textView1) as TextView;
				msg1.Text = Strings.ProfileSelector_NoProfile_Help1;
				var msg2 = customLayout.FindViewById(Resource.Id.textView2) as TextView;
				msg2.Text = Strings.ProfileSelector_NoProfile_Help2;
				var msg3 = customLayout.FindViewById(Resource.Id.textView3) as TextView;
				msg3.Text = Strings.ProfileSelector_NoProfile_Help3;
				var label1 = customLayout.FindViewById(Resource.Id.textView4) as TextView;
				label1.Text = Strings.ProfileEditor_Lbl_Address;
				var label2 = customLayout.FindViewById(Resource.Id.textView5) as TextView;
				label2.Text = Strings.ProfileEditor_Lbl_Username;
				var msg4 = customLayout.FindViewById(Resource.Id.textView6) as TextView;
				msg4.Text = Strings.ProfileSelector_NoProfile_Help4;
				
				mAlertFragment = AppState.Instance.CurrentActivity.CreateAlert(title, string.Empty, string.Empty, null, string.Empty, null, Strings.App_Dialog_Close, null); 
				// The dialog text comes entirely from the inflated custom layout, so the message
				// and the first two buttons are passed as empty.
				mAlertFragment.MyView = customLayout;
				AppState.Instance.CurrentActivity.ShowAlert(mAlertFragment);
			}
		} // ShowHelpDialog 
		#endregion
	} // ProfileSelectorFragment
} // VELSANIA.UI.Main.Profile
