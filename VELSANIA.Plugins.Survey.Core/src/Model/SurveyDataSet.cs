/*
 * Holds survey grid rows and columns, plus a map from visible position to row index that is
 * rebuilt each time Rows is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyDataSet : IUIKeyValuesDataSet
	{
		private IEnumerable<IKeyValuesRowData> mRows;

		public IEnumerable<IKeyValuesRowData> Rows
		{
			get { return mRows; }
			set
			{
				mRows = value;
				AdjustIndexUponVisibility();
			}
		}

		public IEnumerable<IKeyValuesRowData> VisibleRows
		{
			get { return mRows.Where(r => r.Visible); }
		}

		public IEnumerable<IKeyValuesColumnData> Columns { get; set; }

		private IDictionary<int, int> VisibleRowIndex { get; set; }

		public int RowCount
		{
			get { return VisibleRowIndex.Count; }
		}

		public IKeyValuesRowData VisibleRow(int position)
		{
			return mRows.ElementAt(VisibleRowIndex[position]);
		}

		/// <summary>
		/// Example: Visible flags true, false, true give {0:0, 1:2}, so VisibleRow(1) returns the
		/// third row. Call this again after toggling Visible, because RowCount and VisibleRow read
		/// this map.
		/// </summary>
		public void AdjustIndexUponVisibility()
		{
			VisibleRowIndex.Clear();
			var visibleRowIndex = 0;
			var index = 0;
			foreach (var rowData in mRows)
			{
				if (rowData.Visible)
				{
					VisibleRowIndex.Add(visibleRowIndex, index);
					visibleRowIndex++;
				}
				index++;
			}
		}

		/// <summary>
		/// VisibleRowIndex must exist before Rows is set, because the setter clears and fills it.
		/// </summary>
		public SurveyDataSet()
		{
			VisibleRowIndex = new Dictionary<int, int>();
			Rows = new List<IKeyValuesRowData>();
			Columns = new List<IKeyValuesColumnData>();
		}
	}
}
