/*
 * Row type for survey settings stored as key and value pairs. Its upgrade hooks report version 1,
 * no upgrade scripts, and only the class name as the table name.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveySettingsTable : IDbTable, ISettings, IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }

		public string KeyField { get; set; }
		public string Value { get; set; }

		/// <summary>
		/// Carries caller state along with the setting; the Ignore attribute keeps it from being a
		/// stored column.
		/// </summary>
		[Ignore]
		public object UserState { get; set; }

		public SurveySettingsTable() { }

		public SurveySettingsTable(string keyField, string value, object userState, int? id = null)
		{
			Id = id;
			KeyField = keyField;
			Value = value;
			UserState = userState;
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

		/// <summary>
		/// With version 1, this yields just the class name.
		/// </summary>
		public List<string> GetOldTableNames()
		{
			var names = new List<string>();
			for (var version = GetTableVersion(); version > 0; version--)
			{
				var name = GetOldTableName(version);
				if (!names.Contains(name))
					names.Add(name);
			}
			return names;
		}
	}
}
