/*
 * Parses the second-generation server format, where key values sit in an array under a root
 * property and carry an Actual object with display value, unit id and precision. Each public
 * method loads the units table once, then runs every array element through ParseKeyValues, then
 * ParseRegistrations for detail and dashboard rows, and finally CheckUnit. CheckUnit has to come
 * after ParseKeyValues because it reads the UnitId set there and then replaces the unit with its
 * symbol or clears it. Dashboard rows take a separate ParseKeyValues overload that also keeps
 * category and name apart and shortens the unit id.
 */
namespace VELSANIA.Plugins.Survey.Core.Parser
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using VELSANIA.Core;
    using VELSANIA.Core.DataProvider.Net;
    using VELSANIA.Core.Helpers;
    using VELSANIA.Core.Main.Session.Model;
    using VELSANIA.Core.ResourcesData.Parser.V2;
    using VELSANIA.Plugins.Common.KeyValues.Core.Model;
    using VELSANIA.Plugins.Survey.Core.Model;
    using Newtonsoft.Json.Linq;

    public class SurveyDataParserV2 : SurveyDataParser
    {
        /// <summary>
        /// With a non-zero precision, a min at or below -1.1E20 or a max at or above 1.1E20 marks
        /// the range as unset.
        /// </summary>
        private const string MIN_FLOAT_VALUE = "-1.1E20";
        private const string MAX_FLOAT_VALUE = "1.1E20";

        public override List<SurveySummaryKeyValuesCacheTable> ParseSummaryKeyValues(WaHttpResponse response)
        {
            var summaryKeyValuesCacheTableList = new List<SurveySummaryKeyValuesCacheTable>();
            JToken jtRoot = response.ParseAsJsToken();
            // If the root property is missing or is not an array, the as-cast yields null and the
            // foreach below throws NullReferenceException.
            JArray jaKeyValues = jtRoot.SelectToken(KeyValueJson.ROOT) as JArray;

            // Loaded once per response, so each row's CheckUnit searches this in-memory list
            // instead of the database.
            List<UnitsTable> units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            foreach (var jtKeyValue in jaKeyValues)
            {
                SurveySummaryKeyValuesCacheTable surveySummaryKeyValue = new SurveySummaryKeyValuesCacheTable();
                this.ParseKeyValues(jtKeyValue, surveySummaryKeyValue);
                // Must follow ParseKeyValues, which sets the UnitId this lookup reads.
                this.CheckUnit(surveySummaryKeyValue, units);

                summaryKeyValuesCacheTableList.Add(surveySummaryKeyValue);
            }

            return summaryKeyValuesCacheTableList;
        }

        public override List<SurveyDetailKeyValuesCacheTable> ParseDetailKeyValues(WaHttpResponse response)
        {
            var surveyDetailKeyValuesCacheTableList = new List<SurveyDetailKeyValuesCacheTable>();
            JToken jtRoot = response.ParseAsJsToken();
            JArray jaKeyValues = jtRoot.SelectToken(KeyValueJson.ROOT) as JArray;

            List<UnitsTable> units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();
            
            foreach (var jtKeyValue in jaKeyValues)
            {
                SurveyDetailKeyValuesCacheTable surveyDetailKeyValue = new SurveyDetailKeyValuesCacheTable();
                this.ParseKeyValues(jtKeyValue, surveyDetailKeyValue);
                // Detail rows also record whether the element carries registrations.
                this.ParseRegistrations(jtKeyValue, surveyDetailKeyValue);
                this.CheckUnit(surveyDetailKeyValue, units);

                surveyDetailKeyValuesCacheTableList.Add(surveyDetailKeyValue);
            }

            return surveyDetailKeyValuesCacheTableList;
        }

        #region Common Methods for Summary Detail

        /// <summary>
        /// Used for summary and detail rows; dashboard rows bind at compile time to the more
        /// specific DashboardKeyValuesCacheTable overload below.
        /// </summary>
        private void ParseKeyValues(JToken jt, IKeyValues keyValue)
        {
            string id = jt.GetTokenString(KeyValueJson.ID, "");
            string relatedTo = jt.GetTokenString(KeyValueJson.RELATED_TO, "");
            string timeStamp = jt.GetTokenString(KeyValueJson.TIMESTAMP, "");
            string description = jt.GetTokenString(KeyValueJson.DESCRIPTION, "");
            string icon = jt.GetTokenString(KeyValueJson.ICON, "");
            string color = jt.GetTokenString(KeyValueJson.COLOR, "");

            string value = string.Empty;
            string unitId = string.Empty;
            string unit = string.Empty;
            int precision = 0;
            var actualToken = jt.SelectToken(KeyValueJson.ACTUAL);
            // Without an Actual object the value and unit stay empty and precision stays 0.
            if (actualToken != null)
            {
                value = actualToken.GetTokenString(KeyValueJson.ACTUAL_DISPLAY, "");
                unitId = actualToken.GetTokenString(KeyValueJson.ACTUAL_UNIT, "");
                precision = actualToken.GetTokenInt(KeyValueJson.ACTUAL_PRECISION, 0);
                // A negative precision is clamped to 0, which also sends the row to the integer
                // bounds check below.
                if (precision < 0)
                {
                    precision = 0;
                }
            }

            string keyInfo = string.Empty;
            string keyInfoString = jt.GetTokenString(KeyValueJson.KEYINFO, "");
            string[] keyInfoStringArray = keyInfoString.Split('/');
            // Keeps only the last two segments, so "a/b/Tank/Level" becomes "Tank/Level"; a string
            // with no slash leaves KeyInfo empty.
            if (keyInfoStringArray.Length >= 2)
            {
                keyInfo = keyInfoStringArray[keyInfoStringArray.Length - 2] + "/" + keyInfoStringArray[keyInfoStringArray.Length - 1];
            }

            // Unit starts as the raw id; CheckUnit later swaps it for the unit's symbol or clears
            // it.
            unit = unitId;

            string[] locationStringArray = relatedTo.Split('/');
            // Split returns at least one element, so this takes the last segment: "sites/abc"
            // gives "abc", and an empty RelatedTo gives an empty LocationGuid.
            if (locationStringArray.Length > 0)
            {
                keyValue.LocationGuid = locationStringArray[locationStringArray.Length - 1];
            }

            string minStr = jt.GetTokenString(KeyValueJson.MIN, "");
            string maxStr = jt.GetTokenString(KeyValueJson.MAX, "");
            bool hasMinMax = false;
            double min = double.MinValue;
            double max = double.MaxValue;
            // Min and max count only when both are present. A value that fails to parse becomes 0
            // through TryParse. The server writes them with a dot, whatever the device's culture.
            if (!string.IsNullOrEmpty(minStr) && !string.IsNullOrEmpty(maxStr))
            {
                double.TryParse(minStr, CultureInfo.InvariantCulture, out min);
                double.TryParse(maxStr, CultureInfo.InvariantCulture, out max);
                double floatMin;
                double floatMax;
                double.TryParse(MAX_FLOAT_VALUE, CultureInfo.InvariantCulture, out floatMax);
                double.TryParse(MIN_FLOAT_VALUE, CultureInfo.InvariantCulture, out floatMin);
                // With precision 0 the bounds are the int range: min 0 and max 100 give HasMinMax
                // true, while max 2147483647 or higher gives false.
                if (precision == 0)
                {
                    hasMinMax = !((min <= int.MinValue) || (max >= int.MaxValue));
                }
                else
                {
                    // With a fractional precision the ±1.1E20 bounds apply, for example min -5.5
                    // and max 1E25 give HasMinMax false.
                    hasMinMax = !((min <= floatMin) || (max >= floatMax));
                }
            }

            // When either string is missing, Min and Max keep double.MinValue and double.MaxValue
            // and HasMinMax stays false.
            keyValue.Min = min;
            keyValue.Max = max;
            keyValue.HasMinMax = hasMinMax;
            keyValue.Precision = precision;
            keyValue.KeyInfo = keyInfo;
            keyValue.Value = value;
            // Unlike V1, DateTime.Parse throws FormatException on an empty or malformed TimeStamp,
            // so one bad element ends parsing of the whole response.
            keyValue.TimeStamp = System.DateTime.Parse(timeStamp);
            keyValue.Description = description;
            keyValue.Icon = icon;
            keyValue.Color = color;
            keyValue.Unit = unit;
            keyValue.UnitId = unitId;
            // Guid is the server's id, not the key-info path as in V1.
            keyValue.Guid = id;
        }

        /// <summary>
        /// Any non-empty Registrations string counts as having registrations; its content is not
        /// stored.
        /// </summary>
        private void ParseRegistrations(JToken jt, IRegistrationKv keyValue)
        {
            string registrations = jt.GetTokenString(KeyValueJson.REGISTRATIONS, "");
            bool hasRegistrations = !string.IsNullOrEmpty(registrations);

            keyValue.HasRegistrations = hasRegistrations;
        }

        /// <summary>
        /// An empty UnitId leaves the row as it is. A known id sets Unit to the unit's symbol and
        /// copies its Direction; an unknown id clears both Unit and UnitId, so the raw id is not
        /// shown as a unit.
        /// </summary>
        private void CheckUnit(IKeyValues keyValue, List<UnitsTable> units)
        {
            if (!string.IsNullOrEmpty(keyValue.UnitId))
            {
                UnitsTable unit = units.FirstOrDefault(i => i.Id == keyValue.UnitId);

                if (unit != null)
                {
                    keyValue.Unit = unit.Symbol;
                    keyValue.UnitDirection = unit.Direction;
                }
                else
                {
                    keyValue.Unit = string.Empty;
                    keyValue.UnitId = string.Empty;
                }
            }
        }

        #endregion

        /// <summary>
        /// Follows the same steps as detail parsing but builds dashboard rows, which bind to the
        /// dashboard overload of ParseKeyValues.
        /// </summary>
        public override List<DashboardKeyValuesCacheTable> ParseDashboardKeyValues(WaHttpResponse response)
        {
            var dashboardSurveyDetailKeyValuesCacheTableList = new List<DashboardKeyValuesCacheTable>();
            JToken jtRoot = response.ParseAsJsToken();
            JArray jaKeyValues = jtRoot.SelectToken(KeyValueJson.ROOT) as JArray;

            List<UnitsTable> units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            foreach (var jtKeyValue in jaKeyValues)
            {
                DashboardKeyValuesCacheTable dashboardSurveyDetailKeyValue = new DashboardKeyValuesCacheTable();
                this.ParseKeyValues(jtKeyValue, dashboardSurveyDetailKeyValue);
                this.ParseRegistrations(jtKeyValue, dashboardSurveyDetailKeyValue);
                this.CheckUnit(dashboardSurveyDetailKeyValue, units);

                dashboardSurveyDetailKeyValuesCacheTableList.Add(dashboardSurveyDetailKeyValue);
            }

            return dashboardSurveyDetailKeyValuesCacheTableList;
        }

        /// <summary>
        /// Matches the general overload, plus it stores KeyInfoCategory and KeyInfoName separately
        /// and shortens UnitId to its last path segment; Unit keeps the full raw id until CheckUnit
        /// replaces or clears it.
        /// </summary>
        private void ParseKeyValues(JToken jt, DashboardKeyValuesCacheTable keyValue)
        {
            string id = jt.GetTokenString(KeyValueJson.ID, "");
            string relatedTo = jt.GetTokenString(KeyValueJson.RELATED_TO, "");
            string timeStamp = jt.GetTokenString(KeyValueJson.TIMESTAMP, "");
            string description = jt.GetTokenString(KeyValueJson.DESCRIPTION, "");
            string icon = jt.GetTokenString(KeyValueJson.ICON, "");
            string color = jt.GetTokenString(KeyValueJson.COLOR, "");

            string value = string.Empty;
            string unitId = string.Empty;
            string unit = string.Empty;
            int precision = 0;
            var actualToken = jt.SelectToken(KeyValueJson.ACTUAL);
            if (actualToken != null)
            {
                value = actualToken.GetTokenString(KeyValueJson.ACTUAL_DISPLAY, "");
                unitId = actualToken.GetTokenString(KeyValueJson.ACTUAL_UNIT, "");
                precision = actualToken.GetTokenInt(KeyValueJson.ACTUAL_PRECISION, 0);
                if (precision < 0)
                {
                    precision = 0;
                }
            }

            string keyInfo = string.Empty;
            string keyInfoString = jt.GetTokenString(KeyValueJson.KEYINFO, "");
            string[] keyInfoStringArray = keyInfoString.Split('/');
            if (keyInfoStringArray.Length >= 2)
            {
                keyInfo = keyInfoStringArray[keyInfoStringArray.Length - 2] + "/" + keyInfoStringArray[keyInfoStringArray.Length - 1];
                // Category and name are set only when the key-info path has at least two segments;
                // otherwise they keep their defaults.
                keyValue.KeyInfoCategory = keyInfoStringArray[keyInfoStringArray.Length - 2];
                keyValue.KeyInfoName = keyInfoStringArray[keyInfoStringArray.Length - 1];
            }

            // Unit copies the full id before the id is shortened below.
            unit = unitId;

            // "units/kg" leaves UnitId "kg", so CheckUnit matches the units table against the last
            // segment only.
            string[] unitModelStringArray = unitId.Split('/'); 
            if (unitModelStringArray.Length > 0)
            {
                unitId = unitModelStringArray.Last();
            }
            else
            {
                unitId = string.Empty;
            }
            
            string[] locationStringArray = relatedTo.Split('/');
            if (locationStringArray.Length > 0)
            {
                keyValue.LocationGuid = locationStringArray[locationStringArray.Length - 1];
            }
            
            string minStr = jt.GetTokenString(KeyValueJson.MIN, "");
            string maxStr = jt.GetTokenString(KeyValueJson.MAX, "");
            bool hasMinMax = false;
            double min = double.MinValue;
            double max = double.MaxValue;
            // Same min/max rule as the general overload: both strings needed, int bounds for
            // precision 0, ±1.1E20 otherwise.
            if (!string.IsNullOrEmpty(minStr) && !string.IsNullOrEmpty(maxStr))
            {
                double.TryParse(minStr, CultureInfo.InvariantCulture, out min);
                double.TryParse(maxStr, CultureInfo.InvariantCulture, out max);
                double floatMin;
                double floatMax;
                double.TryParse(MAX_FLOAT_VALUE, CultureInfo.InvariantCulture, out floatMax);
                double.TryParse(MIN_FLOAT_VALUE, CultureInfo.InvariantCulture, out floatMin);
                if (precision == 0)
                {
                    hasMinMax = !((min <= int.MinValue) || (max >= int.MaxValue));
                }
                else
                {
                    hasMinMax = !((min <= floatMin) || (max >= floatMax));
                }
            }

            keyValue.Min = min;
            keyValue.Max = max;
            keyValue.HasMinMax = hasMinMax;
            keyValue.Precision = precision;
            keyValue.KeyInfo = keyInfo;
            keyValue.Value = value;
            // Throws FormatException on an empty or malformed TimeStamp, as in the general
            // overload.
            keyValue.TimeStamp = System.DateTime.Parse(timeStamp);
            keyValue.Description = description;
            keyValue.Icon = icon;
            keyValue.Color = color;
            keyValue.Unit = unit;
            keyValue.UnitId = unitId;
            keyValue.Guid = id;
        }
    }
}
