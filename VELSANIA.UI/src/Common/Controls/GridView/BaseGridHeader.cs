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

    /// <summary>The header row of a grid: the subclass fills a cell of its layout per column.</summary>
    public abstract class BaseGridHeader : LinearLayout
    {
        protected BaseGridHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected abstract void PopulateGridHeaderCell(View cell, GridColumnData columnData);

        protected abstract int GetGridHeaderCellLayoutRes();
    }
}
