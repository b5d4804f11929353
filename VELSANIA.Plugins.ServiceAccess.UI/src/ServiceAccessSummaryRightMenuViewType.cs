/*
 * Integer view-type codes for summary right-menu rows, matching the remote menu's values.
 */
namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public enum ServiceAccessSummaryRightMenuViewType
    {
        Header = 0,
        MenuRow = 1,
        MenuToggleRow = 2
    }
}
