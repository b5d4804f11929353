using System.Globalization;
using Common.Plugins;
using VELSANIA.Core;
using static VELSANIA.Core.ApplicationInfo;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.VersionManager;
using VELSANIA.Plugins.ManualReg.Core.Database;
using VELSANIA.Plugins.ManualReg.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.ManualReg.Core
{
    /// <summary>
    /// Extension lookup so callers can fetch this plugin from the host without repeating its
    /// registration name.
    /// </summary>
    public static class ManualRegPluginExt
    {
        /// <summary>
        /// Gets the ManualReg plugin.
        /// </summary>
        /// <returns>The ManualReg plugin.</returns>
        /// <param name="host">Host.</param>
        public static ManualRegPlugin GetManualRegPlugin(this PluginsHost host)
        {
            // The key must match the Name given in the Plugin attribute below; a mismatch breaks
            // the lookup, and the cast fails if another plugin type sits under this key.
            return (ManualRegPlugin)host.Plugins["ManualRegCore"];
        }
    }

    /// <summary>
    /// Manual reg plugin.
    /// </summary>
    [Plugin(Name = "ManualRegCore", CategoryName = "")]
    public class ManualRegPlugin : BasePlugin
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.ManualRegPlugin"/> class.
        /// </summary>
        public ManualRegPlugin()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public override string Category { get; set; }

        /// <summary>
        /// Gets or sets the state of the supported.
        /// </summary>
        /// <value>The state of the supported.</value>
        public override PluginSupportedState SupportedState { get; set; }
        #endregion

        #region Plugin implementation
        /// <summary>
        /// Raises the created event.
        /// </summary>
        /// <param name="host">Host.</param>
        /// <param name="userParam">User parameter.</param>
        /// <param name="toInitialize">If set to <c>true</c> then the plugin will initialize</param>
        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            // Both local databases are prepared here, including the history one, so the caches
            // exist before any parsed values are stored.
            ManualRegDatabase.InitializeDatabase();
            HistoryDatabase.InitializeDatabase();
        }

        /// <summary>
        /// Raises the destroyed event.
        /// </summary>
        /// <param name="host">Host.</param>
        public override void OnDestroyed(PluginsHost host)
        {
            // Destroying the plugin empties both local caches, so nothing cached survives into the
            // next session.
            ManualRegDatabase.ClearAll();
            HistoryDatabase.ClearAll();
        }

        /// <summary>
        /// Raises the reset event.
        /// </summary>
        /// <param name="host">Host.</param>
        public override void OnReset(PluginsHost host)
        {
        }

        /// <summary>
        /// Raises the clear data event.
        /// <param name="host">Host.</param>
        /// <param name="reason">Reason.</param>
        /// </summary>
        public override void OnClearData(PluginsHost host, PluginClearReason reason)
        {
        }

        /// <summary>
        /// Raises the prepare preload event.
        /// </summary>
        /// <param name="host">Host.</param>
        public override void OnPreparePreload(PluginsHost host)
        {
        }

        /// <summary>
        /// Gets the state of the plugin supported.
        /// </summary>
        /// <returns>The plugin supported state.</returns>
        public override PluginSupportedState GetPluginSupportedState()
        {
            // The checks run from client API, to server plugin presence, to server plugin version;
            // the first failure decides the reported state, so reordering them changes which state
            // the user sees.
            if (!IsAPIWithinSupportedVersion())
            {
                return PluginSupportedState.APINotSupported;
            }

            if (!IsRequiredServerPluginsAvailable())
            {
                return PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE;
            }

            if (!IsServerPluginsWithinSupportedVersion())
            {
                return PluginSupportedState.ServerIncompatibleVersion;
            }

            return PluginSupportedState.FullySupported;
        }

        private bool IsAPIWithinSupportedVersion()
        {
            // HerdView and CattleView accept a range of API versions but explicitly exclude 2.0;
            // every other product type requires exactly 2.1.
            if (AppConstants.PRODUCT_TYPE == AppProductType.HerdView || AppConstants.PRODUCT_TYPE == AppProductType.CattleView)
            {
                // The ignore list is checked before the range, so 2.0 is rejected even though it
                // lies between 1.0 and 2.1.
                if (CoreManager.Instance.VersionManager.IsIgnoredAPIVersion(new[] { "2.0" }))
                {
                    return false;
                }

                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("1.0", "2.1"))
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

        private bool IsRequiredServerPluginsAvailable()
        {
            // The location key-value server plugin is the only hard requirement; the empty string
            // is passed as the second argument unchanged.
            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, string.Empty))
            {
                return false;
            }

            return true;
        }

        private bool IsServerPluginsWithinSupportedVersion()
        {
            // Keep this range in step with the parser factory, which only builds a parser for
            // major version 2.
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV, "2.0", "2.0"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates the locale.
        /// </summary>
        /// <param name="localeString">Locale string.</param>
        public override void UpdateLocale(string localeString)
        {
            // Both resource classes share the locale so plugin texts and key-value texts switch
            // language together; an invalid locale string makes CultureInfo throw.
            ManualRegStrings.Culture = new CultureInfo(localeString);
            KeyValuesStrings.Culture = new CultureInfo(localeString);

            if (CoreManager.Instance.Machine.IsMock)
            {
                // On a mock machine the key info is marked as not loaded so it is fetched again
                // after the locale changes.
                KeyValuesController.IsKeyInfoLoaded = false;
            }
        }
        #endregion
    }
}
