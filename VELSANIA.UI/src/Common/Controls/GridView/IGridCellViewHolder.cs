/*
 * Contract for a grid cell holder exposing a settable container ViewGroup.
 */
using Android.Views;

namespace VELSANIA.UI.Common.Controls.GridView
{
    public interface IGridCellViewHolder
    {
        ViewGroup CellContainer { get; set; }
    }
}
