/*
 * Supplies one list row per server profile, each with a radio button for selection plus edit and
 * delete buttons that raise events with the row's position. Event handlers are attached once when
 * a row is inflated. The row's Tag is rewritten with its current position on every bind, so
 * recycled rows report the right position. SelectRow only stores the index, and rows reflect it
 * the next time GetView binds them.
 */
namespace VELSANIA.UI.Main.Profile
{
	using System;
	using Android.Content;
	using Android.Views;
	using Android.Widget;
	using VELSANIA.Core.Main.Profile.Model;

public class ProfileSelectorListAdapter : BaseAdapter
{
	Context mContext;
	ServerProfileTable[] mData;
	/// <summary>
	/// mSelectedIndex is the position whose radio button is checked when a row is bound.
	/// </summary>
	int mSelectedIndex;

	public event Action<View, BaseAdapter, int> OnEditButtonTapped;
	public event Action<View, BaseAdapter, int> OnDeleteButtonTapped;
	public event Action<View, BaseAdapter, int> OnRadioSelected;

	public override int Count 
	{ 
		get 
		{
			return mData.Length;
		}
	}

	public ProfileSelectorListAdapter(Context context, ServerProfileTable[] profiles, int selectedIndex)
	{
		mContext = context;
		mData = profiles;
		mSelectedIndex = selectedIndex;
	}

	public void SelectRow(int position)
	{
		mSelectedIndex = position;
	}

	public override Java.Lang.Object GetItem(int position)
	{
		return JavaTypeConverter.ToJavaObject<ServerProfileTable>(mData[position]);
	}

	public override long GetItemId(int position)
	{
		// The row position doubles as the item id.
		return position;
	}

	private void NotifyEvent(View rowView, Action<View, BaseAdapter, int> evtAction)
	{			
		// The position is read from the row's Tag at event time, not captured when the handler was
		// attached.
		int position = JavaTypeConverter.ToNetObject<int>(rowView.Tag);
		if(evtAction != null)
			evtAction(rowView, this, position);
	}

	public override View GetView(int position, View convertView, ViewGroup parent)
	{
		if(convertView == null)
		{
			// Handlers are wired only on first inflation; recycled rows keep them and rely on the
			// Tag for their position.
			convertView = LayoutInflater.FromContext(mContext).Inflate(Resource.Layout.profile_selector_list_row, null);
			var rdoSelected = convertView.FindViewById<RadioButton>(Resource.Id.profile_selector_radio_selection);
			rdoSelected.CheckedChange += (sender, e) => {
				// Binding the selected row checks it too; only another row's check is a choice.
				if(e.IsChecked && JavaTypeConverter.ToNetObject<int>(convertView.Tag) != mSelectedIndex)
					NotifyEvent(convertView, OnRadioSelected);
			};
			var btnEdit = convertView.FindViewById<ImageButton>(Resource.Id.profile_selector_btn_edit);
			btnEdit.Click += (sender, e) => {
				NotifyEvent(convertView, OnEditButtonTapped);
			};
			var btnDelete = convertView.FindViewById<ImageButton>(Resource.Id.profile_selector_btn_delete);
			btnDelete.Click += (sender, e) => {
				NotifyEvent(convertView, OnDeleteButtonTapped);
			};
		}
		// The Tag is updated before Checked is set below, so the handler compares the current
		// position.
		convertView.Tag = JavaTypeConverter.ToJavaObject<int>(position);
		var txtURL = convertView.FindViewById<RadioButton>(Resource.Id.profile_selector_radio_selection);
		var data = mData[position];
		// The radio label uses the display name, or the address when the name is null or empty.
		txtURL.Text = string.IsNullOrEmpty(data.DisplayName) ? data.Uri : data.DisplayName;
		txtURL.Checked = position == mSelectedIndex;
		return convertView;
	}
}
}
