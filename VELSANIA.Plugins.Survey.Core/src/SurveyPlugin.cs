/*
 * Implements the host plugin contract for the survey core: creating the plugin initializes the
 * survey, dashboard and history databases, and destroying it empties them and the survey
 * controller's data. GetPluginSupportedState runs three checks in order, the app's API version,
 * the presence of three server plugins, then their versions, and returns the state of the first
 * one that fails. UpdateLocale switches the culture of both string resource classes at once.
 */
namespace VELSANIA.Plugins.Survey.Core
{
    using VELSANIA.Core;
    using VELSANIA.Core.Main;
    using VELSANIA.Core.Plugins;
    using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
    using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
    using VELSANIA.Plugins.Survey.Core.Database;
    using VELSANIA.Plugins.Survey.Core.Resources.Strings;
    using VELSANIA.Plugins.History.Core.Database;

    /// <summary>
    /// Host entry point: sets up the survey, dashboard and history databases and reports whether
    /// the server can support this plugin.
    /// </summary>
    [global::Common.Plugins.Plugin(Name = "SurveyCore", CategoryName = "")]
    public class SurveyPlugin : global::Common.Plugins.IPlugin
    {
        public SurveyPlugin()
        {
        }

        public string Name { get; set; }

        public string Category { get; set; }

        public global::Common.Plugins.PluginSupportedState SupportedState { get; set; }

        /// <summary>
        /// Initializes the three databases whatever toInitialize and userParam hold; neither value
        /// is read.
        /// </summary>
        public void OnCreated(global::Common.Plugins.PluginsHost host, object userParam, bool toInitialize)
        {
            SurveyDatabase.InitializeDatabase();
            DashboardDatabase.InitializeDatabase();
            HistoryDatabase.InitializeDatabase();
        }

        /// <summary>
        /// Clears the survey, dashboard and history caches and the controller's data here, because
        /// on Android OnClearData is not called.
        /// </summary>
        public void OnDestroyed(global::Common.Plugins.PluginsHost host)
        {
            SurveyDatabase.ClearAll();
            DashboardDatabase.ClearAll();
            HistoryDatabase.ClearAll();

            //For Android, OnClearData is not called
            var controller = new Controller.SurveyController();
            // A new controller instance is created just for this call and its ClearAll is run on
            // it.
            controller.ClearAll();
        }

        public void OnReset(global::Common.Plugins.PluginsHost host)
        {
        }

        public void OnClearData(global::Common.Plugins.PluginsHost host, global::Common.Plugins.PluginClearReason reason)
        {
        }

        public void OnPreparePreload(global::Common.Plugins.PluginsHost host)
        {
            
        }

        /// <summary>
        /// The order fixes which state is reported when several checks fail: an API outside range
        /// returns APINotSupported even if server plugins are also missing.
        /// </summary>
        public global::Common.Plugins.PluginSupportedState GetPluginSupportedState()
        {
            if (!this.IsAPIWithinSupportedVersion())
            {
                return global::Common.Plugins.PluginSupportedState.APINotSupported;
            }

            if (!this.IsRequiredServerPluginsAvailable())
            {
                return global::Common.Plugins.PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE;
            }

            if (!this.IsServerPluginsWithinSupportedVersion())
            {
                return global::Common.Plugins.PluginSupportedState.ServerIncompatibleVersion;
            }

            return global::Common.Plugins.PluginSupportedState.FullySupported;
        }

        private bool IsAPIWithinSupportedVersion()
        {
            // WA and V2 products accept API versions in the range 1.0 to 2.1 but fail when the
            // version manager reports 2.0 as ignored; every other product needs the range 2.1 to
            // 2.1.
            if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.WA
                || AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.V2)
            {
                if (CoreManager.Instance.VersionManager.IsIgnoredAPIVersion("2.0"))
                {
                    return false;
                }
                else if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("1.0", "2.1"))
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
            // All three server plugins, location key-values, batch and camera, must be present;
            // the first missing one returns false.
            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, ""))
            {
                return false;
            }

            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.BATCH, ""))
            {
                return false;
            }

            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.CAMERA, ""))
            {
                return false;
            }
            
            return true;
        }

        private bool IsServerPluginsWithinSupportedVersion()
        {
            // Each of the three server plugins must be in the range 1.0 to 2.0, which lines up
            // with SurveyDataParser.Instance accepting only majors 1 and 2.
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV, "1.0", "2.0"))
            {
                return false;
            }

            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.BATCH, "1.0", "2.0"))
            {
                return false;
            }

            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.CAMERA, "1.0", "2.0"))
            {
                return false;
            }

            return true;
        }

        public void UpdateLocale(string localeString)
        {
            // Each resource class gets its own CultureInfo built from the same string; an unknown
            // locale name makes the constructor throw CultureNotFoundException before either
            // culture is set.
            SurveyStrings.Culture = new System.Globalization.CultureInfo(localeString);
            KeyValuesStrings.Culture = new System.Globalization.CultureInfo(localeString);

            // Only on a mock machine is the key-info loaded flag cleared on a locale change;
            // otherwise it keeps its value.
            if (CoreManager.Instance.Machine.IsMock)
            {
                KeyValuesController.IsKeyInfoLoaded = false;
            }
        }
    }
}
