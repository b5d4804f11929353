/*
 * Lets the user pick a key info for a read-only slot. On resume it subscribes to the controller's
 * OnKeyInfo event and asks for all key infos of the read-only value types. It fills the list when
 * the answer arrives, and on a tap it hands the chosen id to the controller and goes back. The
 * subscription lasts only from OnResume to OnPause, so answers sent while paused are not received.
 */
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using VELSANIA.UI.Main;
using VELSANIA.UI.RichObject.KeyInfoSelector;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;

namespace VELSANIA.Plugins.ManualReg.UI
{
	/// <summary>
	/// The key infos that can fill a read-only slot, the slot's own one checked; tapping one stores
	/// it in the slot through the controller and goes back.
	/// </summary>
	public class KeyInfosSelectFragment : BaseFragment
	{
		/// <summary>The value types of the keys a read-only slot can show.</summary>
		static readonly string[] VALUE_TYPES = { "None", "Actual" };

		/// <summary>
		/// Must be set through the second constructor before the fragment resumes, because OnResume
		/// and OnPause use it without a check.
		/// </summary>
		IKeyInfoController mController;
		ListView mList;
		ProgressBar mProgressBar;
		/// <summary>
		/// Holds the same order as the adapter's nodes, so a clicked position indexes the matching
		/// item. It stays empty until the first answer arrives.
		/// </summary>
		List<KeyInfoItem> mKeyInfos = new List<KeyInfoItem>();

		public KeyInfosSelectFragment()
		{
			HasLeftMenu = false;
			HasTitle = true;
			TitleBarTitle = KeyValuesStrings.RightMenu_Option_SelectKeyValues;
		}

		public KeyInfosSelectFragment(IKeyInfoController controller) : this()
		{
			mController = controller;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.property_selection_fragment);

			mList = view.FindViewById<ListView>(Resource.Id.KeyInfo_Lv_List);
			mList.ItemClick += HandleKeyInfoClick;
			mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.KeyInfo_ProgressBar);

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			mController.OnKeyInfo += HandleOnKeyInfo;
			mController.GetAllKeyInfo(KeyInfoLevel.Auto, VALUE_TYPES);
		}

		public override void OnPause()
		{
			base.OnPause();

			mController.OnKeyInfo -= HandleOnKeyInfo;
		}

		void HandleOnKeyInfo(object sender, KeyInfoEventArgs e)
		{
			// The event may be raised off the UI thread, so the update is posted to it. The
			// IsResumed check drops an answer that lands after the fragment has paused.
			RunOnUiThread(() =>
			{
				if (!IsResumed)
				{
					return;
				}

				// Replaced as a whole by each answer, together with the adapter, so positions and
				// items always match.
				mKeyInfos = e.KeyInfoData.AllKeyInfos;
				mList.Adapter = new KeyInfosSelectTreeAdapter(Activity, mKeyInfos.Select(k => new KeyInfosSelectTreeNode
				{
					NodeType = TreeNodeType.KeyInfo,
					Text = k.DisplayName,
					Description = k.DisplayGroup,
					IsSelected = k.IsSelected,
					IsAdvanced = k.Advanced
				}));
				mProgressBar.Visibility = ViewStates.Gone;
			});
		}

		void HandleKeyInfoClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The id goes to the controller before the back stack pops.
			mController.AddLocalKeyInfo(mKeyInfos[e.Position].Id);
			PopBackStack();
		}
	}
}
