using System;
using System.Collections.Generic;
using System.IO;
using Common.Plugins;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.States;
using VELSANIA.Core.VersionManager;

namespace VELSANIA.Core
{
    /// <summary>
    /// The core of the app: its databases, settings, session machine, server version info and
    /// plugin host.
    /// </summary>
    public class CoreManager
    {
        /// <summary>The server API versions this app speaks.</summary>
        public const string MIN_API_VERSION = "1.0";
        public const string MAX_API_VERSION = "2.1";

        /// <summary>The file name prefix of the assemblies that hold plugins.</summary>
        public const string PLUGIN_ASSEMBLY_PREFIX = "VELSANIA.Plugins.";

        public static CoreManager Instance { get; } = new CoreManager();

        private CoreManager()
        {
            DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VELSANIA");
            MockDataPath = Path.Combine(AppContext.BaseDirectory, "MockData");
        }

        /// <summary>Where the app keeps its databases; set before Initialize.</summary>
        public string DataFolder { get; set; }

        /// <summary>Where the demo mode's data files are.</summary>
        public string MockDataPath { get; set; }

        public string[] Locales { get; private set; }

        public string BuildType { get; private set; }

        public SQLiteDatabase AppDb { get; private set; }

        public SQLiteDatabase ServerDb { get; private set; }

        public ApplicationSetting AppSettings { get; private set; }

        public ServerSetting ServerSettings { get; private set; }

        public ServerVersionManager VersionManager { get; } = new ServerVersionManager();

        public Machine Machine { get; private set; } = new Machine();

        public PluginsHost PluginHost { get; private set; }

        public TaskManager.TaskScheduler TaskScheduler { get; } = new TaskManager.TaskScheduler();

        /// <summary>
        /// Opens the databases and settings, and creates the plugins of the app's plugin
        /// assemblies; again after an earlier Initialize, it starts the core anew.
        /// </summary>
        public void Initialize(ApplicationInfo.ApplicationModeType mode, string[] locales, string buildType)
        {
            Locales = locales;
            BuildType = buildType;
            AppDb = new SQLiteDatabase(DataFolder, "app.db");
            ServerDb = new SQLiteDatabase(DataFolder, "server.db");
            AppDb.DbAccess.InitializeOrUpgrade<ServerProfileTable>();
            AppSettings = new ApplicationSetting(AppDb.DbAccess);
            ServerSettings = new ServerSetting(ServerDb.DbAccess);
            PluginHost = new PluginsHost(PLUGIN_ASSEMBLY_PREFIX);
            PluginHost.Create(null, true);
            PluginHost.UpdateLocale(AppSettings.SelectedLocale);
            Machine.SetState(SystemCoreState.SYSTEM_IDLE);
            Machine.SetState(SystemCoreState.SYSTEM_UNAUTHENTICATED);
        }

        public void SetPhoneInformation(IDictionary<string, string> info)
        {
            Machine.PhoneInformation = info;
        }

        /// <summary>Sets the language of the app's and the plugins' texts.</summary>
        public void UpdateLocale(string locale)
        {
            Resources.Strings.Strings.Culture = new System.Globalization.CultureInfo(locale);
            PluginHost?.UpdateLocale(locale);
            if (AppSettings.SelectedLocale == locale)
            {
                return;
            }
            AppSettings.SelectedLocale = locale;
            AppSettings.Update();
            if (Machine.IsConnected)
            {
                Machine.SetState(SystemCoreState.SYSTEM_LANGUAGE_CHANGED);
                Machine.SetState(SystemCoreState.Connected);
            }
        }

        /// <summary>
        /// Drops a push token kept from a session that ended without logging out: a new login
        /// registers the device again.
        /// </summary>
        public void TryUnregisterOrphanedPush()
        {
            if (!AppSettings.IsLoggedIn && !string.IsNullOrEmpty(ServerSettings.PushRegistrationToken))
            {
                ServerSettings.PushRegistrationToken = string.Empty;
                ServerSettings.Update();
            }
        }

        public bool IsMELVORIOPoultryApp()
        {
            return AppConstants.COMPANY == ApplicationInfo.AppCompanyType.MELVORIO;
        }

        public bool IsBDPigApp()
        {
            return false;
        }
    }
}
