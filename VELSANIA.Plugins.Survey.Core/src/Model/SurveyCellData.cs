/*
 * Display data for one survey grid cell: the key info's names, groups and value type, the value
 * with its unit, display hints, a numeric range and precision, and hyperlinks.
 */
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyCellData : IKeyValuesCellData
	{

		public string Guid { get; set; }
		public string KeyInfoName { get; set; }
		public string KeyInfoCategory { get; set; }
		public string KeyInfoDisplayName { get; set; }
		public string KeyInfoDisplayGroup { get; set; }
		public string KeyInfoDisplayCategory { get; set; }
		public string KeyInfoValueType { get; set; }
		public string KeyInfoIcon { get; set; }
		public string KeyInfoValueTypeIcon { get; set; }
		public string Value { get; set; }
		public string Unit { get; set; }
		public string Text { get; set; }
		public string Icon { get; set; }
		public string Color { get; set; }
		public string Description { get; set; }
		public object UserState { get; set; }
		public bool ReadOnly { get; set; }
		public double Min { get; set; }
		public double Max { get; set; }
		public bool HasMinMax { get; set; }
		public int Precision { get; set; }

		public string UnitId { get; set; }

		/// <summary>
		/// True only for a non-null, non-empty Icon; HasColor follows the same rule for Color.
		/// </summary>
		public bool HasIcon
		{
			get { return !string.IsNullOrEmpty(Icon); }
		}

		public bool HasColor
		{
			get { return !string.IsNullOrEmpty(Color); }
		}

		public IList<IKeyValuesHyperLinkData> HyperLinks { get; set; }
		public bool HasRegistrations { get; set; }

		/// <summary>
		/// HyperLinks starts empty so links can be added without a null check, and Text shows the
		/// placeholder until a value is set.
		/// </summary>
		public SurveyCellData()
		{
			HyperLinks = new List<IKeyValuesHyperLinkData>();
			Text = "---";
		}
	}
}
