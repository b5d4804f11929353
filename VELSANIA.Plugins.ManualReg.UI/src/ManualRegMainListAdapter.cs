/*
 * Lays out the rows of one location page from a ManualRegRowData. The cells are sorted by Index
 * and split into read-only cells (negative Index) and item cells. Positions map to read-only rows
 * first, then one header row, then the item rows. GetItemViewType decides each position's kind,
 * GetItem wraps the matching cell for Java with JavaTypeConverter, and GetView unwraps it again to
 * fill the name and value texts.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Views;
using Android.Widget;

using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Resources.Strings;
using VELSANIA.UI;

namespace VELSANIA.Plugins.ManualReg.UI
{
	/// <summary>
	/// The rows of one location's page: its read-only values (the cells with a negative Index), the
	/// Name/Value header, then its registered key values in Index order. Every row's item is a
	/// cell, the header's an empty one.
	/// </summary>
	public class ManualRegMainListAdapter : BaseAdapter
	{
		enum RowType
		{
			ReadOnly,
			Header,
			Item
		}

		Context mContext;
		List<ManualRegCellData> mReadOnlyCells;
		List<ManualRegCellData> mCells;
		/// <summary>
		/// An empty cell, so the header position also has an item.
		/// </summary>
		ManualRegCellData mHeader = new ManualRegCellData();

		/// <summary>
		/// Starts at -1. This adapter only stores the value and never reads it.
		/// </summary>
		public int SelectedItemPosition { get; set; }

		public ManualRegMainListAdapter(Context context, ManualRegRowData rowData)
		{
			mContext = context;
			// Cast expects every value in Cells to be a ManualRegCellData and throws otherwise.
			// The split keeps the Index order inside both lists.
			var cells = rowData.Cells.Values.Cast<ManualRegCellData>().OrderBy(c => c.Index).ToList();
			mReadOnlyCells = cells.Where(c => c.Index < 0).ToList();
			mCells = cells.Where(c => c.Index >= 0).ToList();
			SelectedItemPosition = -1;
		}

		public override int Count
		{
			// The 1 is the header. For example, 2 read-only and 3 item cells give 6 rows:
			// positions 0-1 read-only, 2 header, 3-5 items.
			get { return mReadOnlyCells.Count + 1 + mCells.Count; }
		}

		public override int ViewTypeCount
		{
			// Three types, so a recycled row of one layout is never given to another kind.
			get { return 3; }
		}

		public override int GetItemViewType(int position)
		{
			if (position < mReadOnlyCells.Count)
			{
				return (int)RowType.ReadOnly;
			}
			// In the same example, position 2 is the header and 4 an item.
			return (int)(position == mReadOnlyCells.Count ? RowType.Header : RowType.Item);
		}

		public override Java.Lang.Object GetItem(int position)
		{
			switch ((RowType)GetItemViewType(position))
			{
				case RowType.ReadOnly:
					return JavaTypeConverter.ToJavaObject(mReadOnlyCells[position]);
				case RowType.Header:
					return JavaTypeConverter.ToJavaObject(mHeader);
				default:
					// Skips the read-only rows and the header. In the same example, position 4
					// maps to mCells[4 - 2 - 1], which is mCells[1].
					return JavaTypeConverter.ToJavaObject(mCells[position - mReadOnlyCells.Count - 1]);
			}
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var type = (RowType)GetItemViewType(position);
			var layout = type == RowType.ReadOnly ? Resource.Layout.manualreg_main_read_only_row
				: type == RowType.Header ? Resource.Layout.manualreg_main_header_row : Resource.Layout.manualreg_main_item_row;
			// The view types keep recycled rows matched to the layout chosen here.
			var view = convertView ?? LayoutInflater.From(mContext).Inflate(layout, parent, false);

			if (type == RowType.Header)
			{
				view.FindViewById<TextView>(Resource.Id.ManualRegMain_Header_Name).Text = ManualRegStrings.ManualRegDetail_Lbl_Name;
				view.FindViewById<TextView>(Resource.Id.ManualRegMain_Header_Value).Text = ManualRegStrings.ManualRegDetail_Lbl_Value;
				return view;
			}

			var cell = JavaTypeConverter.ToNetObject<ManualRegCellData>(GetItem(position));
			view.FindViewById<TextView>(Resource.Id.ManualRegMainRow_Name_Text).Text = cell.KeyInfoDisplayName;
			// The unit is added after a space only when it is set. For example, Text 12 with Unit
			// kg shows 12 kg, and with no unit it shows 12.
			view.FindViewById<TextView>(Resource.Id.ManualRegMainRow_Value_Text).Text = string.IsNullOrEmpty(cell.Unit) ? cell.Text : cell.Text + " " + cell.Unit;
			return view;
		}
	}
}
