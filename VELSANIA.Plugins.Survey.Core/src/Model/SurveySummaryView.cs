/*
 * Maps each row of a joined query to one summary key value of one location. Each row carries the
 * names of the location and its parent, the key value's display data, and whether the location has
 * any alarm.
 */
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveySummaryView : IDbView
	{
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
		public string Value { get; set; }
		public string Unit { get; set; }
		public string Icon { get; set; }
		public string Color { get; set; }
		public string Description { get; set; }
		public bool HasAlarm { get; set; }

		public string GetQuery(params object[] args)
		{
			// The key info join selects no columns, but it still leaves out key values whose key
			// info isn't cached, just as the parent join leaves out locations without a cached
			// parent. The DISTINCT alarm subquery keeps one row per key value while setting
			// HasAlarm to 1 for any alarmed location.
			return @"SELECT l.Origin, l.Guid AS LocationGuid, l.DisplayName AS LocationName, l.FarmName AS LocationFarmName, l.FullName AS LocationFullName,
                     lParent.DisplayName AS LocationParentName, lParent.FullName AS LocationFullParentName, l.Type AS LocationType,
                     kv.Guid AS Guid, kv.KeyInfo, kv.Value, kv.Unit, kv.Icon, kv.Color, kv.Description,
                     CASE WHEN a.Location IS NULL THEN 0 ELSE 1 END as HasAlarm
                     FROM LocationsCacheTable l
                     INNER JOIN LocationsCacheTable lParent ON l.Parent = lParent.Guid
                     INNER JOIN SurveySummaryKeyValuesCacheTable kv ON l.Guid = kv.LocationGuid
                     INNER JOIN KeyInfosCacheTable ki ON kv.KeyInfo = ki.Id
                     LEFT JOIN (SELECT DISTINCT Location FROM AlarmsCacheTable) a ON l.Guid = a.Location
                     ORDER BY l.Id asc";
		}
	}
}
