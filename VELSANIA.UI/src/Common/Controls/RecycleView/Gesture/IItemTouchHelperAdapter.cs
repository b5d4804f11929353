/*
 * Adapter callbacks for moving or dismissing items by touch gestures.
 */
namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IItemTouchHelperAdapter
    {
        bool OnItemMove(int fromPosition, int toPosition);
        void OnItemDismiss(int position);
    }
}
