/*
 * Row type for a cached table of per-location key values, holding the current and previous value
 * and timestamp, display hints and a numeric range, plus the upgrade hooks the database layer
 * calls. The table is at version 1, and its only upgrade step drops the existing table instead of
 * migrating it. Its name has stayed the same, so the old-name list holds only the class name.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class DashboardKeyValuesCacheTable : IDbTable, IKeyValues, IRegistrationKv, IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }
		public string Guid { get; set; }
		public string LocationGuid { get; set; }
		public string KeyInfoCategory { get; set; }
		public string KeyInfoName { get; set; }
		public string KeyInfo { get; set; }
		public string Value { get; set; }
		public string PreviousValue { get; set; }
		public DateTime TimeStamp { get; set; }
		public DateTime PreviousTimeStamp { get; set; }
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

		public DashboardKeyValuesCacheTable() { }

		/// <summary>
		/// Id defaults to null, so a row built without one is left for the auto-increment key.
		/// </summary>
		public DashboardKeyValuesCacheTable(string locationGuid, string key, string value, int? id = null)
		{
			Id = id;
			LocationGuid = locationGuid;
			KeyInfo = key;
			Value = value;
		}

		public int GetTableVersion()
		{
			return 1;
		}

		/// <summary>
		/// Each call handles the step from oldVer to oldVer+1 and recurses for later steps. Only
		/// the step that ends at newVer adds the drop, so 0 to 1 gives one DROP statement, and a
		/// span like 0 to 3 also gives just one.
		/// </summary>
		public List<string> GetPreUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();
			if (oldVer == newVer - 1)
				scripts.Add("DROP TABLE IF EXISTS DashboardKeyValuesCacheTable;");
			if (oldVer + 1 < newVer)
				scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
			return scripts;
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
