/*
 * Defines the SQLite row for one Layer setting: a KeyField name, its Value as text, and an
 * auto-increment Id. UserState is marked Ignore, so it is not stored. It only carries in-memory
 * data, such as the setting type that LayerSetting reads back after GenerateData. The upgrade
 * members report version 1 with empty scripts, and the class name is the only old table name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Plugins.Layer.Core.Model
{
  public class LayerSettingsTable : IDbTable, ISettings, IUpgradableTable
  {
    #region Fields/Properties

    [PrimaryKey, AutoIncrement]
    public int? Id { get; set; }

    public string KeyField { get; set; }

    public string Value { get; set; }

    [Ignore]
    public object UserState { get; set; }

    #endregion

    #region Constructors

    public LayerSettingsTable()
    {

    }

    public LayerSettingsTable(string keyField, string value,
        object userState, int? id = null)
    {
      Id = id;
      KeyField = keyField;
      Value = value;
      UserState = userState;
    }

    #endregion

    #region IUpgradableTable Members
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
      List<string> result = new List<string>();

      // At version 1 the loop runs once and yields the class name.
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
