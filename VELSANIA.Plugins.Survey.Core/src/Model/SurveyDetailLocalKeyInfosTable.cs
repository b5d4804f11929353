/*
 * Maps a SQLite table of survey detail keys (autoincrement Id plus a Key string) and builds the
 * SQL that upgrades it to schema version 3. Pre-upgrade statements save version 2 rows in a TMP_
 * copy and drop the live table. Post-upgrade statements turn underscores in Key into slashes, copy
 * the rows back and drop the copy. A version 1 table, kept under an older name, is dropped without
 * keeping its rows.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    /// <summary>
    /// アンケート詳細ローカルキーのテーブル
    /// </summary>
    public class SurveyDetailLocalKeyInfosTable : IDbTable, ILocalKeyInfos, IUpgradableTable
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { set; get; }
        public string Key { get; set; }
        
        public SurveyDetailLocalKeyInfosTable()
        {
        }

        /// <summary>
        /// Sets only Key and leaves Id null.
        /// </summary>
        public SurveyDetailLocalKeyInfosTable(string key)
        {
            Key = key;
        }

        public int GetTableVersion()
        {
            // Both script methods recurse from oldVer up to one below this value, so each version
            // below it needs a matching case.
            return 3;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            var upgradeScript = new List<string>();
            switch (oldVer)
            {
                case 1:
                    // The version 1 rows go with their table, and the current table is then made
                    // new, so no later step has rows to carry.
                    upgradeScript.Add("DROP TABLE IF EXISTS SurveyDetailKeyInfo;");
                    return upgradeScript;
                case 2:
                    // WHERE 0 matches no row, so this copies only the column layout into an empty
                    // table that the next statement fills.
                    upgradeScript.Add("CREATE TABLE TMP_SurveyDetailLocalKeyInfosTable AS SELECT * FROM SurveyDetailLocalKeyInfosTable WHERE 0;");
                    upgradeScript.Add("INSERT INTO TMP_SurveyDetailLocalKeyInfosTable SELECT * from SurveyDetailLocalKeyInfosTable;");
                    // The live table is gone from here until it is recreated, and the post-upgrade
                    // insert needs it to exist again.
                    upgradeScript.Add("DROP TABLE SurveyDetailLocalKeyInfosTable;");
                    break;
            }
            // Recursion appends each later step up to newVer - 1, oldest first; from version 1
            // the drop is the only step.
            if (oldVer + 1 < newVer)
                upgradeScript.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            return upgradeScript;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            var upgradeScript = new List<string>();
            switch (oldVer)
            {
                // With no rows saved by the pre-upgrade drop, there is nothing to restore, and
                // returning skips the recursion.
                case 1: return upgradeScript;
                case 2:
                    // REPLACE rewrites every underscore, so Key "a_b_c" becomes "a/b/c" before the
                    // rows go back.
                    upgradeScript.Add("UPDATE TMP_SurveyDetailLocalKeyInfosTable SET Key = REPLACE(Key, '_', '/');");
                    upgradeScript.Add("INSERT INTO SurveyDetailLocalKeyInfosTable SELECT * FROM TMP_SurveyDetailLocalKeyInfosTable;");
                    upgradeScript.Add("DROP TABLE TMP_SurveyDetailLocalKeyInfosTable;");
                    break;
            }
            // From version 2 to 3, 2 + 1 < 3 is false, so only the three statements above are
            // returned.
            if (oldVer + 1 < newVer)
                upgradeScript.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
            return upgradeScript;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            // Only version 1 used another name; any other value, including the default -1, gives
            // the class name.
            return oldVer == 1 ? "SurveyDetailKeyInfo" : GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            var tableNames = new List<string>();
            var tableName  = "";

            // Walks 3, 2, 1, giving the class name and then SurveyDetailKeyInfo; the repeated
            // class name from version 2 is skipped.
            for (var i = this.GetTableVersion(); 0 < i; i--)
            {
                tableName  = this.GetOldTableName(i);
                if (!tableNames.Contains(tableName)) 
                    tableNames.Add(tableName);
            }

            return tableNames;
        }
    }
}
