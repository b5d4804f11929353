/*
 * Distinguishes header items (value 0) from ordinary rows (value 1).
 */
namespace VELSANIA.UI
{
    public enum ListViewType
    {
        Header,
        Row
    }
}
