using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.VersionManager;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.ServiceAccess.Core.Database;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    public static class ServiceAccessPluginExt
    {
        public static ServiceAccessPlugin GetServiceAccessPlugin(this PluginsHost host)
        {
            // Throws KeyNotFoundException if no plugin named "ServiceAccessCore" is registered,
            // and InvalidCastException if that name maps to another type; the key must match the
            // Plugin attribute below.
            return (ServiceAccessPlugin)host.Plugins["ServiceAccessCore"];
        }
    }

    [Plugin(Name = "ServiceAccessCore", CategoryName = "")]
    public class ServiceAccessPlugin : IPlugin
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public PluginSupportedState SupportedState { get; set; }

        public ServiceAccessPlugin()
        {
            // Runs on every construction, so the local cache tables exist before any data provider
            // or parser touches them.
            ServiceAccessDatabase.InitializeDatabase();

        }

        public void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
        }

        public void OnDestroyed(PluginsHost host)
        {
        }

        public void OnReset(PluginsHost host)
        {
        }

        public void OnClearData(PluginsHost host, PluginClearReason reason)
        {
        }

        public void OnPreparePreload(PluginsHost host)
        {
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins, so a guest on a mismatched
        /// server sees the API mismatch state, not the guest state.
        /// </summary>
        public PluginSupportedState GetPluginSupportedState()
        {
            //Check api version
            if (!IsAPIWithinSupportedVersion())
            {
                return PluginSupportedState.APINotSupported;
            }

            //Check required server plugin 
            if (!IsRequiredServerPluginsAvailable())
            {
                return PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE;
            }

            //Check server plugin version
            if (!IsServerPluginsWithinSupportedVersion())
            {
                return PluginSupportedState.ServerIncompatibleVersion;
            }

            // guest should not be able to use the admin features
            if (SecurityAccessController.IsGuestUser())
            {
                return PluginSupportedState.UnSupported_GuestUser;
            }

            return PluginSupportedState.FullySupported;
        }

        /// <summary>
        /// Determines whether this instance is API within supported version.
        /// </summary>
        /// <returns><c>true</c> if this instance is API within supported version; otherwise, <c>false</c>.</returns>
        private bool IsAPIWithinSupportedVersion()
        {
            // Handheld and universal builds also reject API 1.0 and 2.0 outright before the range
            // check; other product types rely only on the range check.
            if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Handheld ||
                AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Universal)
            {
                // API 1.0 and 2.0 are not supported on handheld, ignore them
                if (CoreManager.Instance.VersionManager.IsIgnoredAPIVersion(new string[] { "1.0", "2.0" }))
                {
                    return false;
                }
                // Lower and upper bounds are both "2.1", so only that API version is accepted.
                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                {
                    return false;
                }
            }
            else
            {
                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance is required server plugins available.
        /// </summary>
        /// <returns><c>true</c> if this instance is required server plugins available; otherwise, <c>false</c>.</returns>
        private bool IsRequiredServerPluginsAvailable()
        {
            // The controllers server plugin is the only required one; an empty version string is
            // passed as the second argument.
            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.CONTROLLERS, ""))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether this instance is server plugins within supported version.
        /// </summary>
        /// <returns><c>true</c> if this instance is server plugins within supported version; otherwise, <c>false</c>.</returns>
        private bool IsServerPluginsWithinSupportedVersion()
        {
            // Only controllers server plugin version 2.0 is accepted, which matches the V2 parser
            // and entity chosen by major version 2.
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.CONTROLLERS, "2.0", "2.0"))
            {
                return false;
            }
            return true;
        }

        public void UpdateLocale(string localeString)
        {
            // Throws CultureNotFoundException for an unknown culture name; null also throws.
            ServiceAccessStrings.Culture = new System.Globalization.CultureInfo(localeString);
        }
    }
}
