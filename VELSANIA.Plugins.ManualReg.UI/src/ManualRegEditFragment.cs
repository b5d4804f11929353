/*
 * Shows one registered key value. When the view is created, it looks the value up by Guid in
 * ManualRegKeyValuesCacheTable. It then shows a two-row list: the key's display name as a title
 * row and the stored value in an edit text row. Both inputs come from the second constructor, so
 * the parameterless one leaves them null.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using VELSANIA.Core;
using VELSANIA.UI.Main;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Resources.Strings;

namespace VELSANIA.Plugins.ManualReg.UI
{
	/// <summary>
	/// A registered key value of a location: its key's name as the title row, then its stored
	/// value. Back returns to the pages.
	/// </summary>
	public class ManualRegEditFragment : BaseFragment
	{
		string mKeyValueGuid;
		string mKeyInfoDisplayName;

		public ManualRegEditFragment()
		{
			HasLeftMenu = false;
			HasTitle = true;
			TitleBarTitle = ManualRegStrings.ManualRegMainView_PageTitle;
		}

		public ManualRegEditFragment(string keyValueGuid, string keyInfoDisplayName) : this()
		{
			mKeyValueGuid = keyValueGuid;
			mKeyInfoDisplayName = keyInfoDisplayName;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.manualreg_edit_view);

			// Read synchronously. With no matching row, keyValue is null and the value row gets a
			// null text through the null-conditional below.
			var keyValue = CoreManager.Instance.ServerDb.DbAccess.Find<ManualRegKeyValuesCacheTable>(k => k.Guid == mKeyValueGuid);
			var list = view.FindViewById<ListView>(Resource.Id.ManualRegEdit_List);
			list.Adapter = new ManualRegEditListAdapter(Activity, mKeyInfoDisplayName, keyValue?.Value);

			return view;
		}

		/// <summary>The title row and the value row.</summary>
		class ManualRegEditListAdapter : BaseAdapter
		{
			Context mContext;
			string mTitle;
			string mValue;

			public ManualRegEditListAdapter(Context context, string title, string value)
			{
				mContext = context;
				mTitle = title;
				mValue = value;
			}

			public override int Count
			{
				get { return 2; }
			}

			/// <summary>
			/// One view type per position, so a recycled title row is never given to the value
			/// position, or the other way round.
			/// </summary>
			public override int ViewTypeCount
			{
				get { return 2; }
			}

			public override int GetItemViewType(int position)
			{
				// Position 0 is the title and position 1 the value, so the position is also the
				// view type.
				return position;
			}

			public override Java.Lang.Object GetItem(int position)
			{
				// Returns null, because GetView fills the rows from the fields.
				return null;
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var inflater = LayoutInflater.From(mContext);
				if (position == 0)
				{
					// Any recycled view here is a title row, because the view types keep the two
					// layouts apart.
					var title = convertView ?? inflater.Inflate(Resource.Layout.manualreg_edit_title_row, parent, false);
					title.FindViewById<TextView>(Resource.Id.ManualRegEdit_TextView_Title).Text = mTitle;
					return title;
				}

				var view = convertView ?? inflater.Inflate(Resource.Layout.manualreg_edit_value_row, parent, false);
				view.FindViewById<TextView>(Resource.Id.ManualRegEdit_TextView_ItemName).Text = ManualRegStrings.ManualRegDetail_Lbl_Value;
				// The edit text only shows the value. Nothing in this adapter reads it back.
				view.FindViewById<EditText>(Resource.Id.ManualRegEdit_EditText_ItemValue).Text = mValue;
				return view;
			}
		}
	}
}
