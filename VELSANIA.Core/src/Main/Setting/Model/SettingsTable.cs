using System.Collections.Generic;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Setting.Model
{
    /// <summary>A key/value settings row; one table per settings class.</summary>
    public abstract class SettingsTable : IDbTable, ISettings, IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string KeyField { get; set; }

        public string Value { get; set; }

        [Ignore]
        public object UserState { get; set; }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            return new List<string> { GetOldTableName() };
        }
    }

    /// <summary>The app's settings, in the app database.</summary>
    public class ApplicationSettingsTable : SettingsTable
    {
    }

    /// <summary>The settings of the connected server, in the server database.</summary>
    public class ServerSettingsTable : SettingsTable
    {
    }
}
