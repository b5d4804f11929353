/*
 * A named, described link target held in a survey cell's hyperlink list.
 */
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class SurveyKeyValuesHyperLinkData : IKeyValuesHyperLinkData
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string Uri { get; set; }
	}
}
