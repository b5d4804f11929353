/*
 * Row type for the cached survey summary key values of each location, holding display hints and a
 * numeric range, plus the upgrade hooks the database layer calls. The table is at version 5 and
 * had a different name at version 1, so an upgrade may drop both the old-named table and the
 * current one.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveySummaryKeyValuesCacheTable : IDbTable, IKeyValues, IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }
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
		public string Guid { get; set; }
		public double Min { get; set; }
		public double Max { get; set; }
		public bool HasMinMax { get; set; }
		public int Precision { get; set; }

		public SurveySummaryKeyValuesCacheTable() { }

		public SurveySummaryKeyValuesCacheTable(string locationGuid, string key, string value, int? id = null)
		{
			Id = id;
			LocationGuid = locationGuid;
			KeyInfo = key;
			Value = value;
		}

		public int GetTableVersion()
		{
			return 5;
		}

		/// <summary>
		/// Each call covers the step from oldVer to oldVer+1 and recurses up to newVer. Upgrading 1
		/// to 5 drops the old-named table and then the current one, 4 to 5 drops only the current
		/// one, and 2 to 4 adds nothing.
		/// </summary>
		public List<string> GetPreUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();
			switch (oldVer)
			{
				case 1:
					scripts.Add("DROP TABLE IF EXISTS SurveyKeyValueCache;");
					break;
				case 4:
					scripts.Add("DROP TABLE IF EXISTS SurveySummaryKeyValuesCacheTable;");
					break;
			}
			if (oldVer + 1 < newVer)
				scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
			return scripts;
		}

		public List<string> GetPostUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();
			return scripts;
		}

		public string GetOldTableName(int oldVer = -1)
		{
			if (oldVer == 1)
				return "SurveyKeyValueCache";
			return GetType().Name;
		}

		/// <summary>
		/// Versions 5 down to 2 share the class name, and version 1 adds the old name, giving two
		/// entries.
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
