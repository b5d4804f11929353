/*
 * Parses the first-generation server format, where the response body is a bare JSON array. Each
 * element becomes one summary or detail cache row, filled by the shared ParseKeyValues. That
 * method joins value and unit into one display string, falls back to DateTime.MinValue for a bad
 * timestamp, and reuses the key-info path as the row's Guid.
 */
namespace VELSANIA.Plugins.Survey.Core.Parser
{
    using System.Collections.Generic;
    using VELSANIA.Core.DataProvider.Net;
    using VELSANIA.Core.Helpers;
    using VELSANIA.Plugins.Common.KeyValues.Core.Model;
    using VELSANIA.Plugins.Survey.Core.Model;
    using Newtonsoft.Json.Linq;

    public class SurveyDataParserV1 : SurveyDataParser
    {
        public override List<SurveySummaryKeyValuesCacheTable> ParseSummaryKeyValues(WaHttpResponse response)
        {
            var surveySummaryKeyValuesCacheTableList = new List<SurveySummaryKeyValuesCacheTable>();

            var jaKeyValues = response.ParseAsJsArray();
            // An empty array gives an empty list.
            if (jaKeyValues.Count > 0)
            {
                foreach (var jt in jaKeyValues)
                {
                    var surveySummaryKeyValue = new SurveySummaryKeyValuesCacheTable();

                    this.ParseKeyValues(jt, surveySummaryKeyValue);

                    surveySummaryKeyValuesCacheTableList.Add(surveySummaryKeyValue);
                }
            }

            return surveySummaryKeyValuesCacheTableList;
        }

        public override List<SurveyDetailKeyValuesCacheTable> ParseDetailKeyValues(WaHttpResponse response)
        {
            var surveyDetailKeyValuesCacheTableList = new List<SurveyDetailKeyValuesCacheTable>();

            var jaKeyValues = response.ParseAsJsArray();
            if (jaKeyValues.Count > 0)
            {
                foreach (var jt in jaKeyValues)
                {
                    var surveyDetailKeyValue = new SurveyDetailKeyValuesCacheTable();

                    this.ParseKeyValues(jt, surveyDetailKeyValue);

                    surveyDetailKeyValuesCacheTableList.Add(surveyDetailKeyValue);
                }
            }

            return surveyDetailKeyValuesCacheTableList;
        }
        
        /// <summary>
        /// Reads flat fields from the element and the category, name and unit from its nested
        /// Keyinfo object; Category "Tank" and Name "Level" give KeyInfo "Tank/Level".
        /// </summary>
        private void ParseKeyValues(JToken jt, IKeyValues keyValue)
        {
            var locationGuid = jt.GetTokenString("Location", "");
            var value = jt.GetTokenString("Value", "");
            var timeStamp = jt.GetTokenString("TimeStamp", "");
            var description = jt.GetTokenString("Description", "");
            var iconId = jt.GetTokenString("Icon", "");
            var color = jt.GetTokenString("Color", "");
            var keyInfo = jt.SelectToken("Keyinfo");
            var keyInfoString = keyInfo.GetTokenString("Category", "") + "/" + keyInfo.GetTokenString("Name", "");
            // The unit is trimmed here so the Value join below does not pick up stray spaces.
            var unit = keyInfo.GetTokenString("Unit", "").Trim();

            keyValue.LocationGuid = locationGuid;
            keyValue.KeyInfo = keyInfoString;
            // Value "12.5" with unit "m" gives "12.5 m"; with an empty unit the trailing space is
            // trimmed and the result is "12.5".
            keyValue.Value = string.Format("{0} {1}", value, unit).Trim();
            
            var parsedDate = System.DateTime.MinValue;
            // An empty or unparsable TimeStamp leaves the row at DateTime.MinValue instead of
            // throwing; TryParse reads the string using the current culture.
            if (System.DateTime.TryParse(timeStamp, out parsedDate))
            {
                keyValue.TimeStamp = parsedDate;
            }
            else
            {
                keyValue.TimeStamp = System.DateTime.MinValue;
            }
            
            keyValue.Description = description;
            keyValue.Icon = iconId;
            keyValue.Color = color;
            keyValue.Unit = unit;
            // Guid is the Category/Name path, so two elements with the same key info get the same
            // Guid.
            keyValue.Guid = keyValue.KeyInfo;
        }
    }
}
