/*
 * Listener asked to begin swiping a given RecyclerView view holder.
 */
using AndroidX.RecyclerView.Widget;

namespace VELSANIA.UI.Common.Controls.RecycleView.Gesture
{
    public interface IOnStartSwipeListener
    {
        void OnStartSwipe(RecyclerView.ViewHolder viewHolder);
    }
}
