/*
 * Describes one survey grid column: its key, names, sort position and width.
 */
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyColumnData : IKeyValuesColumnData
	{
		public int SortOrder { get; set; }
		public string Key { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public int Width { get; set; }
	}
}
