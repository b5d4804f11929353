/*
 * Stores one last-updated time per display group and migrates the table from version 1 to 2 by
 * storing LastUpdatedTimeStamp as a bigint. The pre-upgrade script copies the rows into
 * LayerUpdateTimestampTable2 with converted timestamps, then drops the original table. The
 * post-upgrade script copies them back into LayerUpdateTimestampTable and drops the copy. It
 * therefore assumes the table has been recreated between the two scripts.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.Layer.Core.Model
{
  /// last updated timestamp of all the records based on the displaygroup
  public class LayerUpdateTimestampTable : IDbTable, IUpgradableTable
  {
    #region Fields/Properties

    [PrimaryKey, AutoIncrement]
    public int? Id { get; set; }

    public String DisplayGroup { get; set; }

    public DateTimeOffset LastUpdatedTimeStamp { get; set; }

    #endregion

    #region Constructors

    public LayerUpdateTimestampTable()
    {
    }
    #endregion

    #region IUpgradableTable Members
    public int GetTableVersion()
    {
      return 2;
    }

    public List<string> GetPreUpgradeScript(int oldVer, int newVer)
    {
      List<string> oRetVal = new List<string>();

      if (oldVer == 1)
      {   
        oRetVal.Add(@"CREATE TABLE IF NOT EXISTS 'LayerUpdateTimestampTable2'
                                    ('Id' integer NOT NULL PRIMARY KEY AUTOINCREMENT, 'DisplayGroup' varchar(140), 'LastUpdatedTimeStamp' bigint);");

        // Converts each timestamp to UTC as a count of 100-nanosecond ticks since 0001-01-01:
        // whole days times 86400, plus hours, minutes and seconds, all times 10,000,000; fractions
        // of a second are dropped. For example, exactly one day after that date gives
        // 864,000,000,000.
        oRetVal.Add(@"INSERT INTO LayerUpdateTimestampTable2
                               SELECT Id, DisplayGroup,
                               ((cast(julianday(LastUpdatedTimeStamp, 'utc') - julianday('0001-01-01') as int) * 24 * 60 * 60) +
                               (strftime('%H', LastUpdatedTimeStamp, 'utc') * 60 * 60) + (strftime('%M', LastUpdatedTimeStamp, 'utc') * 60) +
                               (strftime('%S', LastUpdatedTimeStamp, 'utc'))) * 10000000
                               AS LastUpdatedTimeStamp FROM LayerUpdateTimestampTable;");

        oRetVal.Add( "DROP TABLE LayerUpdateTimestampTable;");
      }

      // Only oldVer 1 produces statements; for any other starting version the recursion runs up to
      // newVer without adding any.
      if ((oldVer + 1) < newVer)
      {
        oRetVal.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
      }

     return oRetVal;
    }

    public List<string> GetPostUpgradeScript(int oldVer, int newVer)
    {
      List<string> oRetVal = new List<string>();

      if (oldVer == 1)
      {
        // SELECT * relies on both tables having the same column order: Id, DisplayGroup,
        // LastUpdatedTimeStamp.
        oRetVal.Add("INSERT INTO LayerUpdateTimestampTable SELECT * FROM LayerUpdateTimestampTable2;");

        oRetVal.Add("DROP TABLE LayerUpdateTimestampTable2;");
      }

      if ((oldVer + 1) < newVer)
      {
        oRetVal.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
      }

      return oRetVal;
    }

    public string GetOldTableName(int oldVer = -1)
    {
      return GetType().Name;
    }

    public List<string> GetOldTableNames()
    {
      List<string> result = new List<string>();

      for (int i = GetTableVersion(); i > 0; i--)
      {
        string name = GetOldTableName(i);

        if (!result.Contains(name))
          result.Add(name);
      }

      return result;
    }
    #endregion
  }
}
