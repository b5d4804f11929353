/*
 * Registers the layer plugin with the plugin host under the name "LayerCore" and ties its
 * lifecycle to the layer and history databases: creation sets up their tables and destruction
 * empties them. GetPluginSupportedState runs three checks in a fixed order (client API version,
 * presence of the required server plugins, then their versions) and reports the first that fails.
 * UpdateLocale switches the culture of the layer and key-values string resources.
 */
using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using Common.Plugins;
using VELSANIA.Plugins.Layer.Core.Database;
using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.History.Core.Database;
using System.Globalization;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Layer.Core
{
    [Plugin(Name = "LayerCore", CategoryName = "")]
    public class LayerPlugin : BasePlugin
    {

        public LayerPlugin():base() { }

        public override string Name { get; set; }

        public override string Category { get; set; }

        public override PluginSupportedState SupportedState { get; set; }

        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            LayerDatabase.InitializeDatabase();
            HistoryDatabase.InitializeDatabase();
        }

        public override void OnDestroyed(PluginsHost host)
        {
            LayerDatabase.ClearAll();
            HistoryDatabase.ClearAll();
        }

        public override void OnReset(PluginsHost host)
        {
            
        }

        public override void OnClearData(PluginsHost host, PluginClearReason reason)
        {
            
        }

        public override void OnPreparePreload(PluginsHost host)
        {
            
        }

        /// <summary>
        /// The first failing check decides the state, so an API mismatch is reported even when the
        /// server plugins are also missing.
        /// </summary>
        public override PluginSupportedState GetPluginSupportedState()
        {
            if (!this.IsAPIWithinSupportedVersion())
            {
                return PluginSupportedState.APINotSupported;
            }
            else if (!this.IsRequiredServerPluginsAvailable())
            {
                return PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE;
            }
            else if (!this.IsServerPluginsWithinSupportedVersion())
            {
                return PluginSupportedState.ServerIncompatibleVersion;
            }

            return PluginSupportedState.FullySupported;
        }

        private bool IsAPIWithinSupportedVersion()
        {
			// On the two classic product types API 2.0 is rejected even though it lies inside the
			// accepted 1.0 to 2.1 range; every other product type needs exactly 2.1.
			if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.TALMEDOR_OP_CLASSIC ||
			    AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.DORVEVIK_CLASSIC) 
			{
				if ( DAL.Instance.VersionManager.IsIgnoredAPIVersion("2.0") )
				{
					return false;
				}
       	        if (!DAL.Instance.VersionManager.IsWithinSupportedAPIVersion("1.0", "2.1")) 
           	    {
               	    return false;
           	    }
			}
            else 
			{
				if ( !DAL.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1") )
				{
					return false;
				}
			}

            return true;
        }

        private bool IsRequiredServerPluginsAvailable()
        {
            // The location key-value plugin must offer the layer feature, while the batch plugin
            // is checked with an empty feature name.
            if (!DAL.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, ServerPluginList.LOCATION_KV_FEATURE_LAYER))
            {
                return false;
            }
            if (!DAL.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.BATCH, string.Empty))
            {
                return false;
            }
            return true;
        }

        private bool IsServerPluginsWithinSupportedVersion()
        {
            // Both server plugins must report a version from 1.0 to 2.0, which lines up with the
            // major versions 1 and 2 that LayerDataParser.Instance picks a parser for.
            if (!DAL.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV, "1.0", "2.0"))
            {
                return false;
            }

            if (!DAL.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.BATCH, "1.0", "2.0"))
            {
                return false;
            }
            return true;
        }

        public override void UpdateLocale(string localeString)
        {
            Resources.Strings.LayerStrings.Culture = new System.Globalization.CultureInfo(localeString);
            Common.KeyValues.Core.Resources.Strings.KeyValuesStrings.Culture = new System.Globalization.CultureInfo(localeString);
            // On a mock machine the key-info loaded flag is cleared, so key info counts as not
            // loaded after a locale change.
            if (DAL.Instance.Machine.IsMock)
            {
                KeyValuesController.IsKeyInfoLoaded = false;
            }
        }
    }
}
