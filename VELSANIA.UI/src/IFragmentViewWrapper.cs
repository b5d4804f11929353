/*
 * Creates a fragment view from an inflater, container, bundle and layout id.
 */
using Android.OS;
using Android.Views;

namespace VELSANIA.UI
{
    public interface IFragmentViewWrapper
    {
        View CreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle, int resId);
    }
}
