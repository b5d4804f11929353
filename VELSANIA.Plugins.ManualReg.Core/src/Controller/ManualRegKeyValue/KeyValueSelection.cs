/*
 * Names a choice between two key values, the first or the second.
 */
namespace VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegKeyValue
{
    public enum KeyValueSelection
    {
        KeyValue1,
        KeyValue2
    }
}
