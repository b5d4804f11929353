/*
 * Indicator decoration styles: none, triangle, or underline.
 */
namespace VELSANIA.UI.Common.Controls.ViewPagerIndicator
{
    public enum IndicatorStyle
    {
        None,
        Triangle,
        Underline
    }
}
