/*
 * Stores one ManualReg setting per row as a key and a text value in the app database. A
 * non-persisted UserState is read by ManualRegSetting as the setting type when it reports changes.
 */
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    public class ManualRegSettingsTable : IDbTable, ISettings, IUpgradableTable
    {
        #region DbTable
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Setting name; the value is kept as text whatever the property's type.
        /// </summary>
        public string KeyField { get; set; }

        public string Value { get; set; }

        #endregion

        #region UserState
        /// <summary>
        /// Not stored in the table; it lives only on the in-memory object.
        /// </summary>
        [Ignore]
        public object UserState { get; set; }
        #endregion

        #region Constructor
        public ManualRegSettingsTable()
        {

        }

        /// <summary>
        /// Id defaults to null, leaving AutoIncrement to assign it on insert.
        /// </summary>
        public ManualRegSettingsTable(string keyField, string value, object userState, int? id = null)
        {
            Id = id;
            KeyField = keyField;
            Value = value;
            UserState = userState;
        }
        #endregion

        #region IUpgradableTable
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
        /// Returns the single class name, since every version maps to the same table name.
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
        #endregion
    }
}
