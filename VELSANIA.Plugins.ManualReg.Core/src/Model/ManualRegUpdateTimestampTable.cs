/*
 * Records a last-updated time per display group. Version 2 stores LastUpdatedTimeStamp as ticks in
 * a bigint. Upgrading from version 1 copies the rows into a temporary table while converting the
 * old text timestamps, then drops the original. After the table is recreated, the post script
 * copies the rows back and drops the temporary table.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    public class ManualRegUpdateTimestampTable : IDbTable, IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string DisplayGroup { get; set; }

        public DateTimeOffset LastUpdatedTimeStamp { get; set; }

        public ManualRegUpdateTimestampTable()
        {

        }

        public int GetTableVersion()
        {
            return 2;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> vers = new List<string>();

            if (oldVer == 1)
            {
                vers.Add(@"CREATE TABLE IF NOT EXISTS 'ManualRegUpdateTimestampTable2'
                                    ('Id' integer NOT NULL PRIMARY KEY AUTOINCREMENT, 'DisplayGroup' varchar(140), 'LastUpdatedTimeStamp' bigint);");
                // Ticks are the whole days since 0001-01-01 times 86400, plus the hours, minutes
                // and seconds, all times 10^7. For example, 0001-01-02 00:00:01 UTC gives 86401 s,
                // so 864010000000. Fractions of a second are dropped, and 'utc' converts the
                // stored local time.
                vers.Add(@"INSERT INTO ManualRegUpdateTimestampTable2
                               SELECT Id, DisplayGroup,
                               ((cast(julianday(LastUpdatedTimeStamp, 'utc') - julianday('0001-01-01') as int) * 24 * 60 * 60) +
                               (strftime('%H', LastUpdatedTimeStamp, 'utc') * 60 * 60) + (strftime('%M', LastUpdatedTimeStamp, 'utc') * 60) +
                               (strftime('%S', LastUpdatedTimeStamp, 'utc'))) * 10000000
                               AS LastUpdatedTimeStamp FROM ManualRegUpdateTimestampTable;");
                vers.Add(@"DROP TABLE ManualRegUpdateTimestampTable;");
            }

            // Chains the scripts of later steps, so an upgrade across several versions runs each
            // step in order; for 1 to 2 nothing is added.
            if (oldVer + 1 < newVer)
            {
                vers.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
            }

            return vers;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            List<string> vers = new List<string>();

            if (oldVer == 1)
            {
                // SELECT * copies columns by position, so the column order of
                // ManualRegUpdateTimestampTable2 must match the recreated table.
                vers.Add(@"INSERT INTO ManualRegUpdateTimestampTable SELECT * FROM ManualRegUpdateTimestampTable2;");
                vers.Add(@"DROP TABLE ManualRegUpdateTimestampTable2;");
            }

            if (oldVer + 1 < newVer)
            {
                vers.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
            }

            return vers;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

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
