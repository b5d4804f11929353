/*
 * Maps a SQLite table of survey summary keys (autoincrement Id plus a Key string) and builds the
 * SQL that brings it to schema version 3. For a version 2 table, the pre-upgrade list moves rows
 * into TMP_SurveySummaryLocalKeyInfosTable and drops the live table. The post-upgrade list then
 * rewrites underscores in Key as slashes and copies the rows into the recreated table. A version 1
 * table, named SurveyKeyInfo, is only dropped, so its rows are not kept.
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
    /// アンケートサマリローカルキーのテーブル
    /// </summary>
    public class SurveySummaryLocalKeyInfosTable : IDbTable, ILocalKeyInfos, IUpgradableTable
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? Id { set; get; }
        public string Key { get; set; }
        
        public SurveySummaryLocalKeyInfosTable()
        {
        }

        /// <summary>
        /// Sets only Key and leaves Id null.
        /// </summary>
        public SurveySummaryLocalKeyInfosTable(string key)
        {
            Key = key;
        }

        public int GetTableVersion()
        {
            // The script methods walk every version from oldVer up to one below this number, so
            // each needs a case in both methods.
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
                    upgradeScript.Add("DROP TABLE IF EXISTS SurveyKeyInfo;");
                    return upgradeScript;
                case 2:
                    // The WHERE 0 clause selects no row, giving an empty table with the same
                    // columns for the following insert to fill.
                    upgradeScript.Add("CREATE TABLE TMP_SurveySummaryLocalKeyInfosTable AS SELECT * FROM SurveySummaryLocalKeyInfosTable WHERE 0;");
                    upgradeScript.Add("INSERT INTO TMP_SurveySummaryLocalKeyInfosTable SELECT * from SurveySummaryLocalKeyInfosTable;");
                    // No live table exists after this until it is recreated, and the post-upgrade
                    // insert depends on that.
                    upgradeScript.Add("DROP TABLE SurveySummaryLocalKeyInfosTable;");
                    break;
            }
            // Chains every step from oldVer to newVer - 1 in ascending order; from version 1 the
            // drop is the only step.
            if (oldVer + 1 < newVer)
                upgradeScript.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            return upgradeScript;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            var upgradeScript = new List<string>();
            switch (oldVer)
            {
                // The matching pre-upgrade case kept no rows, so there is nothing to restore, and
                // returning ends the chain.
                case 1: return upgradeScript;
                case 2:
                    // Every underscore is replaced, so "x_y_z" is stored back as "x/y/z".
                    upgradeScript.Add("UPDATE TMP_SurveySummaryLocalKeyInfosTable SET Key = REPLACE(Key, '_', '/');");
                    upgradeScript.Add("INSERT INTO SurveySummaryLocalKeyInfosTable SELECT * FROM TMP_SurveySummaryLocalKeyInfosTable;");
                    upgradeScript.Add("DROP TABLE TMP_SurveySummaryLocalKeyInfosTable;");
                    break;
            }
            // Upgrading 2 to 3 gives 3 < 3, false, so no further step is appended.
            if (oldVer + 1 < newVer)
                upgradeScript.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
            return upgradeScript;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            // Any value other than 1, including the default -1, yields the current class name.
            return oldVer == 1 ? "SurveyKeyInfo" : GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            var tableNames = new List<string>();
            var tableName  = "";

            // Counting down from 3 gives SurveySummaryLocalKeyInfosTable then SurveyKeyInfo, with
            // the duplicate from version 2 skipped.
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
