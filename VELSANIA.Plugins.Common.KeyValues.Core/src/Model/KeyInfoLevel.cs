/*
 * Three levels with fixed numeric values.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public enum KeyInfoLevel
    {
        /// <summary>
        /// Zero, so a default-initialized value reads as Auto.
        /// </summary>
        Auto = 0,
        Basic = 1,
        Advanced = 2
    }

}
