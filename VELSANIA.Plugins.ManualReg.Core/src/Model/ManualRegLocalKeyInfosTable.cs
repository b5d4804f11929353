/*
 * Defines a table row holding one key string and an auto-incremented id, and answers the upgrade
 * queries for that table: it is at version 1, it has no SQL to run before or after an upgrade, and
 * its class name is its name at every version.
 */
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    public class ManualRegLocalKeyInfosTable : IDbTable, ILocalKeyInfos, IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string Key { get; set; }

        public ManualRegLocalKeyInfosTable()
        {
        }

        public ManualRegLocalKeyInfosTable(string key)
        {
            Key = key;
        }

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
            List<string> names = new List<string>();

            // Walks versions from the current one down to 1. Every version maps to the class name,
            // so the result holds that single name once.
            for (int i = GetTableVersion(); i > 0; i--)
            {
                string name = GetOldTableName(i);
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }

            return names;
        }
    }
}
