/*
 * One survey grid row per location, holding its names, type, icons, alarm state and visibility,
 * plus cells keyed by string.
 */
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyRowData : IKeyValuesRowData
	{
		public string Origin { get; set; }
		public string LocationId { get; set; }
		public string LocationName { get; set; }
		public string LocationFarmName { get; set; }
		public string LocationFullName { get; set; }
		public string LocationFullParentName { get; set; }
		public string LocationParentName { get; set; }
		public string LocationType { get; set; }
		public string LocationIcon { get; set; }
		public string LocationAlarmIcon { get; set; }
		public bool HasAlarm { get; set; }
		public IDictionary<string, IKeyValuesCellData> Cells { get; set; }
		public bool Visible { get; set; }

		/// <summary>
		/// Rows start visible, so a new row counts in SurveyDataSet's visible index unless it is
		/// hidden.
		/// </summary>
		public SurveyRowData()
		{
			Visible = true;
			Cells = new Dictionary<string, IKeyValuesCellData>();
		}

		/// <summary>
		/// The clone copies every field but shares the same Cells dictionary, so cells added,
		/// removed or changed through either row show in both.
		/// </summary>
		public IKeyValuesRowData Clone()
		{
			var clone = new SurveyRowData()
			{
				LocationId = LocationId,
				LocationName = LocationName,
				LocationFarmName = LocationFarmName,
				LocationFullName = LocationFullName,
				LocationFullParentName = LocationFullParentName,
				LocationParentName = LocationParentName,
				LocationType = LocationType,
				LocationIcon = LocationIcon,
				LocationAlarmIcon = LocationAlarmIcon,
				Origin = Origin,
				HasAlarm = HasAlarm,
				Cells = Cells,
				Visible = Visible
			};
			return clone;
		}
	}
}
