/*
 * Row type for a table that keeps a last-update time per display group name, keyed by an
 * auto-increment id. It reports table version 1 with empty upgrade script lists and uses its class
 * name as the table name for every version.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class DashboardUpdateTimestampTable : IDbTable, IUpgradableTable
    {
        [PrimaryKey]
        [AutoIncrement]
        public Int32? Id { get; set; }
        public String DisplayGroup { get; set; }
        public DateTime LastUpdatedTimeStamp { get; set; }

        public DashboardUpdateTimestampTable() { }

        public Int32 GetTableVersion()
        {
            return 1;
        }

        public List<String> GetPreUpgradeScript(Int32 oldVer, Int32 newVer)
        {
            return new List<String>();
        }

        public List<String> GetPostUpgradeScript(Int32 oldVer, Int32 newVer)
        {
            return new List<String>();
        }

        /// <summary>
        /// The version argument is ignored, so every version maps to the class name.
        /// </summary>
        public String GetOldTableName(Int32 oldVer = -1)
        {
            return GetType().Name;
        }

        public List<String> GetOldTableNames()
        {
            var tableNames = new List<String>();
            // Walks from the current version down to 1. With version 1 this runs once and yields
            // the single name "DashboardUpdateTimestampTable". The Contains check drops repeats
            // when several versions share one name.
            for (var v = GetTableVersion(); v > 0; v--)
            {
                var tableName = GetOldTableName(v);
                if (tableNames.Contains(tableName) == false)
                {
                    tableNames.Add(tableName);
                }
            }
            return tableNames;
        }
    }
}
