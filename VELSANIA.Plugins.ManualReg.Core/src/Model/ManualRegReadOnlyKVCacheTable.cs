/*
 * Cache row for one read-only key value of one location. GetKeyvaluesCommand fills it when its
 * read-only flag is set, and ManualRegReadOnlyView joins it.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    public class ManualRegReadOnlyKVCacheTable : IDbTable, IKeyValues, IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string Guid { get; set; }

        /// <summary>
        /// Matched to LocationsCacheTable.Guid in ManualRegReadOnlyView.
        /// </summary>
        public string LocationGuid { get; set; }

        /// <summary>
        /// Matched to ManualRegLocalKeyInfosTable.Key in ManualRegReadOnlyView; a key with no row
        /// here shows as '---'.
        /// </summary>
        public string KeyInfo { get; set; }

        public string Value { get; set; }

        public DateTime TimeStamp { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }

        public string Color { get; set; }

        public string Unit { get; set; }

        public string UnitDirection { get; set; }

        public string UnitId { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }

        public bool HasMinMax { get; set; }

        public int Precision { get; set; }

        /// <summary>
        /// Version 1 with empty upgrade scripts, so there is no schema change to migrate.
        /// </summary>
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

        /// <summary>
        /// Walks the versions from the current one down to 1 and keeps each distinct name; since
        /// every version returns the class name, the list holds that one name.
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> names = new List<string>();
            for (int i = GetTableVersion(); i > 0; i--)
            {
                var name = GetOldTableName(i);
                if (!names.Contains(name))
                    names.Add(name);
            }
            return names;
        }
    }
}
