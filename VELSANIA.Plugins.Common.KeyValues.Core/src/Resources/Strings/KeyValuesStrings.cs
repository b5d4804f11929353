/*
 * Exposes the key-value plugins' localized texts through one shared ResourceManager, resolved for
 * Culture on each read.
 */
using System.Globalization;
using System.Resources;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings
{
    /// <summary>The texts of the key-value plugins, from KeyValuesStrings.resx.</summary>
    public class KeyValuesStrings
    {
        private static readonly ResourceManager sResourceManager = new ResourceManager(typeof(KeyValuesStrings));

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// The title of the key info selection page.
        /// </summary>
        public static string RightMenu_Option_SelectKeyValues
        {
            get { return sResourceManager.GetString("RightMenu_Option_SelectKeyValues", Culture); }
        }
    }
}
