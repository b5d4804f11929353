/*
 * Parses a version 2 server response into layer key-value cache rows. For each element of the
 * key-value root array it reads the key value fields, marks whether registrations exist, then
 * resolves the unit id against the units table. That table is read once per response and shared by
 * every item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Plugins.Layer.Core.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Plugins.Layer.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Plugins.Layer.Core.Parser
{
    using Parser=VELSANIA.Core.ResourcesData.Parser;

    public class LayerDataParserV2 : LayerDataParser
    {
        /// <summary>
        /// For key values with a nonzero precision, limits at or beyond these magnitudes count as
        /// unbounded.
        /// </summary>
        private const string MIN_FLOAT_VALUE = "-1.1E20";
        private const string MAX_FLOAT_VALUE = "1.1E20";

        public LayerDataParserV2()
        {
        }

        public override List<LayerKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            var retList = new List<LayerKeyValuesCacheTable>();

            var responseContent = response.ParseAsJsToken();
            var keyValuesRoot = responseContent.SelectToken(Parser.V2.KeyValueJson.ROOT) as JArray;
            var units = DAL.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();
            foreach (var responseItem in keyValuesRoot)
            {
                var valueToInsert = new LayerKeyValuesCacheTable();
                // Parsing KeyValues
                ParseKeyValues(responseItem, valueToInsert);
                ParseRegistrations(responseItem, valueToInsert);

                CheckUnit(valueToInsert, units);


                retList.Add(valueToInsert);
            }

            return retList;
        }

        private void ParseKeyValues(JToken jt, IKeyValues keyValue)
        {
            var id = jt.GetTokenString(Parser.V2.KeyValueJson.ID, "");
            var relatedTo = jt.GetTokenString(Parser.V2.KeyValueJson.RELATED_TO, "");
            var timestamp = jt.GetTokenString(Parser.V2.KeyValueJson.TIMESTAMP, "");
            var description = jt.GetTokenString(Parser.V2.KeyValueJson.DESCRIPTION, "");
            var icon = jt.GetTokenString(Parser.V2.KeyValueJson.ICON, "");
            var color = jt.GetTokenString(Parser.V2.KeyValueJson.COLOR, "");
            var value = string.Empty;
            var unit = string.Empty;
            var unitRaw = string.Empty;
            var precision = 0;
            var actual = jt.SelectToken(Parser.V2.KeyValueJson.ACTUAL);
            if (actual != null)
            {
                value = actual.GetTokenString(Parser.V2.KeyValueJson.ACTUAL_DISPLAY, "");
                unit = actual.GetTokenString(Parser.V2.KeyValueJson.ACTUAL_UNIT, "");
                precision = actual.GetTokenInt(Parser.V2.KeyValueJson.ACTUAL_PRECISION, 0);
                // A negative precision from the server is treated as zero decimals.
                if(precision < 0) precision = 0;
            }

            string keyInfo = string.Empty;
            var keyInfoRaw = jt.GetTokenString(Parser.V2.KeyValueJson.KEYINFO, "");
            var keyInfores = keyInfoRaw.Split('/');
            // Only the last two path segments are kept, so "a/b/Temp/Max" becomes "Temp/Max"; a
            // value with no slash leaves the key info empty.
            if (keyInfores.Length >= 2)
                keyInfo = keyInfores[keyInfores.Length - 2] + "/" + keyInfores[keyInfores.Length - 1];

            
            unitRaw = unit;
            var unitres = unit.Split('/');
            // Split always returns at least one element, so UnitId becomes the last segment
            // ("units/kg" gives "kg"), while Unit keeps the whole raw path until CheckUnit
            // replaces it.
            if (unitres.Length > 0) unit = unitres.Last<string>();
            else unit = string.Empty;

            var locRes = relatedTo.Split('/');
            // The location guid is the last segment of the related-to path, for example
            // "locations/L7" gives "L7"; an empty path gives an empty guid.
            if (locRes.Length > 0)
                keyValue.LocationGuid = locRes[locRes.Length - 1];

            

            var minStr = jt.GetTokenString(Parser.V2.KeyValueJson.MIN, "");
            var maxStr = jt.GetTokenString(Parser.V2.KeyValueJson.MAX, "");

            var hasMinMax = false;
            double min, max;
            // Without both limits, the range stays at the full double range and HasMinMax stays
            // false.
            var minD = Double.MinValue;
            var maxD = Double.MaxValue;
            // Min and max are only used when both are present. If a parse fails, that limit
            // becomes 0 rather than staying at the default. The server writes them with a
            // dot, whatever the device's culture.
            if (!string.IsNullOrEmpty(minStr) && !string.IsNullOrEmpty(maxStr) )
            {
                Double.TryParse(minStr, CultureInfo.InvariantCulture, out minD);
                Double.TryParse(maxStr, CultureInfo.InvariantCulture, out maxD);
                Double.TryParse(MAX_FLOAT_VALUE, CultureInfo.InvariantCulture, out max);
                Double.TryParse(MIN_FLOAT_VALUE, CultureInfo.InvariantCulture, out min);
                // With precision 0 the limits must lie strictly inside the Int32 range: min 0 and
                // max 100 give true, while max 2147483647 gives false. With any other precision
                // they must lie strictly inside plus or minus 1.1E20.
                if (precision == 0)
                    hasMinMax = !(minD <= Int32.MinValue || maxD >= Int32.MaxValue);
                else
                    hasMinMax = !(minD <= min || maxD >= max);
            }
            keyValue.Min = minD;
            keyValue.Max = maxD;
            keyValue.HasMinMax = hasMinMax;
            keyValue.Precision = precision;

            keyValue.KeyInfo = keyInfo;
            keyValue.Value = value;
            // DateTime.Parse uses the current culture and throws on an empty or unreadable
            // timestamp, which ends the whole response parse.
            keyValue.TimeStamp = System.DateTime.Parse(timestamp);
            keyValue.Description = description;
            keyValue.Icon = icon;
            keyValue.Color = color;
            keyValue.Unit = unitRaw;
            keyValue.UnitId = unit;
            keyValue.Guid = id;

        }

        private void ParseRegistrations(JToken jt, IRegistrationKv keyValue)
        {
            // Any non-empty registrations string, whatever its content, marks the key value as
            // having registrations.
            var hasRegistrations = !string.IsNullOrEmpty(jt.GetTokenString(Parser.V2.KeyValueJson.REGISTRATIONS, ""));
            keyValue.HasRegistrations = hasRegistrations;
        }

        /// <summary>
        /// Replaces the raw unit path with the matching unit's symbol and direction. An unknown
        /// unit id clears both Unit and UnitId, and an empty UnitId leaves Unit untouched.
        /// </summary>
        private void CheckUnit(IKeyValues keyValue, List<UnitsTable> units)
        {
            if(!string.IsNullOrEmpty(keyValue.UnitId))
            {
                var unit = units.FirstOrDefault(i => i.Id == keyValue.UnitId);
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

    }
}
