using System.Collections.Generic;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Profile.Model
{
    /// <summary>A saved server profile: where to log in and, when SaveAuth is set, as whom.</summary>
    public class ServerProfileTable : IDbTable, IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string DisplayName { get; set; }

        public string Uri { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool SaveAuth { get; set; }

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
}
