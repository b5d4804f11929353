using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.GridView
{
    /// <summary>A column of a grid: its header text.</summary>
    public class GridColumnData
    {
        public string DisplayName { get; set; }
    }

    /// <summary>The header row of a grid: one cell per column, from the cell layout of the subclass.</summary>
    public abstract class BaseGridHeader : LinearLayout
    {
        protected BaseGridHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetColumns(IEnumerable<GridColumnData> columns)
        {
            RemoveAllViews();
            foreach (var column in columns)
            {
                var cell = LayoutInflater.From(Context).Inflate(GetGridHeaderCellLayoutRes(), this, false);
                PopulateGridHeaderCell(cell, column);
                AddView(cell);
            }
        }

        protected abstract void PopulateGridHeaderCell(View cell, GridColumnData columnData);

        protected abstract int GetGridHeaderCellLayoutRes();
    }
}
