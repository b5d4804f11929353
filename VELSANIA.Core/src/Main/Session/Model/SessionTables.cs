using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Session.Model
{
    /// <summary>The base of the session's cache tables: one layout, dropped when it changes.</summary>
    public abstract class SessionCacheTable : IDbTable, IUpgradableTable
    {
        public virtual int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string> { "DROP TABLE IF EXISTS " + GetOldTableName() };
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

    /// <summary>The farm's locations (houses, pens, climate zones) under their parents.</summary>
    public class LocationsCacheTable : SessionCacheTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string Guid { get; set; }

        public string Origin { get; set; }

        public string DisplayName { get; set; }

        public string FarmName { get; set; }

        public string FullName { get; set; }

        public string Parent { get; set; }

        public string Type { get; set; }

        /// <summary>The query of the locations with the given guids, comma separated.</summary>
        public string GetQueryWithLocationIds(string locationIds)
        {
            var ids = string.Join(",", locationIds.Split(',').Select(id => "'" + id.Trim().Replace("'", "''") + "'"));
            return "SELECT * FROM LocationsCacheTable WHERE Guid IN (" + ids + ") ORDER BY Id";
        }
    }

    /// <summary>The units of the key values: their symbol and direction.</summary>
    public class UnitsTable : SessionCacheTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Symbol { get; set; }

        public string Direction { get; set; }
    }
}
