/*
 * Defines the SQLite cache row for one key value of a location, keyed by an auto-increment Id,
 * with display data such as unit, range, colour and precision. Its upgrade members report version
 * 1. For an upgrade, the pre-upgrade script drops the table, so cached rows are discarded rather
 * than migrated. No post-upgrade script is produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Model
{
  public class LayerKeyValuesCacheTable : IDbTable, IKeyValues, IRegistrationKv, IUpgradableTable
  {
    [PrimaryKey, AutoIncrement]
    public int? Id { get; set; }

    public string Guid { get; set; }

    public string LocationGuid { get; set; }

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

    public bool HasRegistrations { get; set; }

    public LayerKeyValuesCacheTable()
    {
    }

    public LayerKeyValuesCacheTable(string locationGuid, string key,
        string value, int? id = null)
    {
      // A null Id lets the AutoIncrement key be assigned when the row is inserted.
      Id = id;
        LocationGuid = locationGuid;
        KeyInfo=key;
        Value=value;
    }

    #region IUpgradableTable Members
    public int GetTableVersion()
    {
      return 1;
    }

    public List<string> GetPreUpgradeScript(int oldVer, int newVer)
    {
      List<string> oRetVal = new List<string>();

      // Only the final one-step upgrade adds the DROP. For example, from 1 to 3 the first call
      // adds nothing and recurses to (2, 3), which adds the single statement.
      if (oldVer == (newVer - 1))
      {
        oRetVal.Add("DROP TABLE IF EXISTS LayerKeyValuesCacheTable;");
      }

      if ((oldVer + 1) < newVer)
      {
        oRetVal.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
      }

      return oRetVal;
    }

    public List<string> GetPostUpgradeScript(int oldVer, int newVer)
    {
      List<string> oRetVal = new List<string>();

      return oRetVal;
    }

    public string GetOldTableName(int oldVer = -1)
    {
      return GetType().Name;
    }

    public List<string> GetOldTableNames()
    {
      List<string> result = new List<string>();

      // GetOldTableName ignores the version, so the list holds only the class name.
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
