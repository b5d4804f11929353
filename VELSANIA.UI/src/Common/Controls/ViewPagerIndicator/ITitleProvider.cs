/*
 * Supplies a display title for the page at a position.
 */
namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    public interface ITitleProvider
    {
        string GetTitle(int position);
    }
}
