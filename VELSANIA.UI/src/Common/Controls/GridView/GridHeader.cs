using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VELSANIA.UI.Common.Controls.GridView
{
    /// <summary>
    /// Header UI component of the grid.
    /// </summary>
    public class GridHeader : BaseGridHeader
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Android application context.</param>
        /// <param name="attrs">XML layout attributes.</param>
        public GridHeader(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void PopulateGridHeaderCell(View cell, GridColumnData columnData)
        {
            // The cell layout must contain a TextView with id GridHeader_Txt_Content; otherwise
            // FindViewById returns null and setting Text throws.
            TextView txtGridHeaderCell = cell.FindViewById<TextView>(Resource.Id.GridHeader_Txt_Content);
            txtGridHeaderCell.Text = columnData.DisplayName;
        }

        /// <summary>
        /// Layout for each header cell; it must keep the TextView PopulateGridHeaderCell looks up.
        /// </summary>
        protected override int GetGridHeaderCellLayoutRes()
        {
            return Resource.Layout.grid_header_cell;
        }
    }
}
