/*
 * Maps each row of a joined query to one key value of one location. Each row carries the names of
 * the location and its parent, the key info's names and type, the key value's display data, and
 * whether the location has any alarm. The column aliases match the property names.
 */
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyDetailView : IDbView
	{
		/// <summary>
		/// Holds the key value's Guid; the location's Guid is in LocationGuid.
		/// </summary>
		public string Guid { get; set; }
		public string Origin { get; set; }
		public string LocationGuid { get; set; }
		public string LocationName { get; set; }
		public string LocationFarmName { get; set; }
		public string LocationFullName { get; set; }
		public string LocationFullParentName { get; set; }
		public string LocationParentName { get; set; }
		public string LocationType { get; set; }
		public string KeyInfo { get; set; }
		public string KeyInfoCategory { get; set; }
		public string KeyInfoName { get; set; }
		public string KeyInfoDisplayCategory { get; set; }
		public string KeyInfoDisplayName { get; set; }
		public string KeyInfoValueType { get; set; }
		public string Value { get; set; }
		public string Unit { get; set; }
		public string Icon { get; set; }
		public string Color { get; set; }
		public string Description { get; set; }
		public bool HasAlarm { get; set; }
		public bool ReadOnly { get; set; }
		public double Min { get; set; }
		public double Max { get; set; }
		public bool HasMinMax { get; set; }
		public int Precision { get; set; }
		public string UnitId { get; set; }
		public bool HasRegistrations { get; set; }

		public string GetQuery(params object[] args)
		{
			// The inner joins leave out three kinds of rows: locations whose parent isn't in the
			// cache, locations with no detail key values, and key values with no cached key info.
			// The DISTINCT subquery gives one row per alarmed location, so several alarms set
			// HasAlarm to 1 without duplicating rows. Ordering by location Id keeps each
			// location's values together.
			return @"SELECT l.Origin, l.Guid AS LocationGuid, l.DisplayName AS LocationName, l.FarmName AS LocationFarmName, l.FullName AS LocationFullName,
                     lParent.DisplayName AS LocationParentName, lParent.FullName AS LocationFullParentName, l.Type AS LocationType,
                     kv.KeyInfo, ki.Category AS KeyInfoCategory, ki.Name AS KeyInfoName, ki.DisplayCategory AS KeyInfoDisplayCategory,
                     ki.DisplayName AS KeyInfoDisplayName,
                     ki.KeyValueType AS KeyInfoValueType, kv.Guid AS Guid, kv.Value, kv.Unit, kv.Icon, kv.Color, kv.Description,
                     CASE WHEN a.Location IS NULL THEN 0 ELSE 1 END as HasAlarm,
                     ki.ReadOnly, kv.Min, kv.Max, kv.HasMinMax, kv.Precision, kv.UnitId, kv.HasRegistrations
                     FROM LocationsCacheTable l
                     INNER JOIN LocationsCacheTable lParent ON l.Parent = lParent.Guid
                     INNER JOIN SurveyDetailKeyValuesCacheTable kv ON l.Guid = kv.LocationGuid
                     INNER JOIN KeyInfosCacheTable ki ON kv.KeyInfo = ki.Id
                     LEFT JOIN (SELECT DISTINCT Location FROM AlarmsCacheTable) a ON l.Guid = a.Location
                     ORDER BY l.Id asc";
		}
	}
}
