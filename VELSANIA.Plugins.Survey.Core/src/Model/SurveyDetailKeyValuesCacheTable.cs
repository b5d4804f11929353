/*
 * Row type for the cached survey detail key values of each location, holding display hints, a
 * numeric range and a registrations flag, plus the upgrade hooks the database layer calls. The
 * table is at version 6. It had another name at version 1, so an upgrade may drop both the
 * old-named table and the current one.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyDetailKeyValuesCacheTable : IDbTable, IKeyValues, IRegistrationKv, IUpgradableTable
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

		public SurveyDetailKeyValuesCacheTable() { }

		public SurveyDetailKeyValuesCacheTable(string locationGuid, string key, string value, int? id = null)
		{
			Id = id;
			LocationGuid = locationGuid;
			KeyInfo = key;
			Value = value;
		}

		public int GetTableVersion()
		{
			return 6;
		}

		/// <summary>
		/// Each call covers the step from oldVer to oldVer+1, then recurses up to newVer. Upgrading
		/// 1 to 6 drops the old-named table and then the current one, 5 to 6 drops only the current
		/// one, and 2 to 5 adds nothing.
		/// </summary>
		public List<string> GetPreUpgradeScript(int oldVer, int newVer)
		{
			var scripts = new List<string>();
			switch (oldVer)
			{
				case 1:
					scripts.Add("DROP TABLE IF EXISTS SurveyDetailKeyValueCache;");
					break;
				case 5:
					scripts.Add("DROP TABLE IF EXISTS SurveyDetailKeyValuesCacheTable;");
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
				return "SurveyDetailKeyValueCache";
			return GetType().Name;
		}

		/// <summary>
		/// Walks versions 6 down to 1 without duplicates, giving the current name and then the
		/// version 1 name.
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
