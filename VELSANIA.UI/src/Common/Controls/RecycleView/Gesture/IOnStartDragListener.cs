/*
 * Listener asked to begin dragging a given RecyclerView view holder.
 */
using AndroidX.RecyclerView.Widget;
namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IOnStartDragListener
    {
        void OnStartDrag(RecyclerView.ViewHolder viewHolder);
    }
}
