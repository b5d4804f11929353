
/*
 * Identifies one of the two manual registration settings by name.
 */
namespace VELSANIA.Plugins.ManualReg.Core.Controller
{
    public enum ManualRegSettingType
    {
        ShowAdvancedKeyInfo,
        ShowPen,
    }
}
