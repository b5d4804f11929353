/*
 * View holder callbacks for entering and leaving a selected state.
 */
namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IItemTouchHelperViewHolder
    {
        void OnItemSelected();
        void OnItemClear();
    }
}
