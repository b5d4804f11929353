/*
 * Turns a server key-values response into cache-table rows for manual registration. ParseKeyValues
 * and ParseReadOnly each walk the JSON array under the root token and build one row per item. The
 * shared private ParseKeyValues fills each row, then CheckUnit swaps the server unit id for a
 * symbol from the units table. Only the editable list also gets ParseRegistrations. The units
 * table is read once per response and reused for every item.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData.Parser.V2;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Parser
{
    /// <summary>
    /// Manual reg data parser V2.
    /// </summary>
    public class ManualRegDataParserV2 : ManualRegDataParser
    {
        #region Private Member Vars
        /// <summary>
        /// Bounds used for the non-integer range check below: a limit at or beyond these values
        /// counts as having no real range.
        /// </summary>
        private const string MIN_FLOAT_VALUE = "-1.1E20";
        private const string MAX_FLOAT_VALUE = "1.1E20";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.Parser.ManualRegDataParserV2"/> class.
        /// </summary>
        public ManualRegDataParserV2()
        {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Parses the key values.
        /// </summary>
        /// <returns>The key values.</returns>
        /// <param name="response">Response.</param>
        public override List<ManualRegKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            var list = new List<ManualRegKeyValuesCacheTable>();

            var jt = response.ParseAsJsToken();
            var keyValues = jt.SelectToken(KeyValueJson.ROOT) as JArray;

            // Read once here and passed to CheckUnit for every item, so each row's unit lookup
            // runs against this in-memory list.
            var units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            foreach (var item in keyValues)
            {
                var keyValue = new ManualRegKeyValuesCacheTable();

                ParseKeyValues(item, keyValue);
                // Only the editable table gets HasRegistrations; ParseReadOnly does not call this
                // step.
                ParseRegistrations(item, keyValue);
                // Must follow ParseKeyValues, which stores the raw unit name in UnitId for this
                // lookup to resolve.
                CheckUnit(keyValue, units);

                list.Add(keyValue);
            }

            return list;
        }

        /// <summary>
        /// Parses the read only values.
        /// </summary>
        /// <returns>The read only values.</returns>
        /// <param name="response">Response.</param>
        public override List<ManualRegReadOnlyKVCacheTable> ParseReadOnly(WaHttpResponse response)
        {
            var list = new List<ManualRegReadOnlyKVCacheTable>();

            var jt = response.ParseAsJsToken();
            var keyValues = jt.SelectToken(KeyValueJson.ROOT) as JArray;

            var units = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<UnitsTable>();

            foreach (var item in keyValues)
            {
                var keyValue = new ManualRegReadOnlyKVCacheTable();

                ParseKeyValues(item, keyValue);
                CheckUnit(keyValue, units);

                list.Add(keyValue);
            }

            return list;
        }

        /// <summary>
        /// Fills the fields both row types share. Absent string tokens become empty strings, and an
        /// absent actual block leaves value and unit empty and precision 0.
        /// </summary>
        private void ParseKeyValues(JToken jt, IKeyValues keyValue)
        {
            var guid = jt.GetTokenString(KeyValueJson.ID, string.Empty);
            var relatedTo = jt.GetTokenString(KeyValueJson.RELATED_TO, string.Empty);
            var timestamp = jt.GetTokenString(KeyValueJson.TIMESTAMP, string.Empty);
            var description = jt.GetTokenString(KeyValueJson.DESCRIPTION, string.Empty);
            var icon = jt.GetTokenString(KeyValueJson.ICON, string.Empty);
            var color = jt.GetTokenString(KeyValueJson.COLOR, string.Empty);

            var val = string.Empty;
            var unitName = string.Empty;
            var unit = string.Empty;
            var precision = 0;

            var actual = jt.SelectToken(KeyValueJson.ACTUAL);

            if (actual != null)
            {
                val = actual.GetTokenString(KeyValueJson.ACTUAL_DISPLAY, string.Empty);
                unitName = actual.GetTokenString(KeyValueJson.ACTUAL_UNIT, string.Empty);
                precision = actual.GetTokenInt(KeyValueJson.ACTUAL_PRECISION, 0);
                // A negative precision is clamped to 0, which also makes the min/max check below
                // use the integer bounds.
                if (precision < 0)
                {
                    precision = 0;
                }
            }

            var keyInfo = string.Empty;
            var keyInfoPath = jt.GetTokenString(KeyValueJson.KEYINFO, string.Empty);
            var segments = keyInfoPath.Split('/');

            if (segments.Length >= 2)
            {
                // Keeps only the last two path segments; for example "a/b/c/d" gives "c/d", while
                // a path with no slash leaves keyInfo empty.
                keyInfo = segments[segments.Length - 2] + "/" + segments[segments.Length - 1];
            }

            unit = unitName;

            var locSegments = relatedTo.Split('/');

            // Split always returns at least one element, so this takes the last segment:
            // "x/y/loc1" gives "loc1", and an empty relatedTo gives an empty LocationGuid.
            if (locSegments.Length >= 1)
            {
                keyValue.LocationGuid = locSegments[locSegments.Length - 1];
            }

            var minStr = jt.GetTokenString(KeyValueJson.MIN, string.Empty);
            var maxStr = jt.GetTokenString(KeyValueJson.MAX, string.Empty);
            double min, max;
            var hasMinMax = false;
            // If either limit is missing, Min and Max keep these double extremes and HasMinMax
            // stays false.
            var minValue = double.MinValue;
            var maxValue = double.MaxValue;

            if (!string.IsNullOrEmpty(minStr) && !string.IsNullOrEmpty(maxStr))
            {
                // A failed parse leaves 0, so an unparsable limit turns into 0 rather than "no
                // limit". The server writes them with a dot, whatever the device's culture.
                double.TryParse(minStr, CultureInfo.InvariantCulture, out minValue);
                double.TryParse(maxStr, CultureInfo.InvariantCulture, out maxValue);

                double.TryParse(MAX_FLOAT_VALUE, CultureInfo.InvariantCulture, out max);
                double.TryParse(MIN_FLOAT_VALUE, CultureInfo.InvariantCulture, out min);

                if (precision == 0)
                {
                    // With precision 0 the range counts only when strictly inside int bounds; min
                    // 0 and max 100 give true, while a min of -2147483648 gives false.
                    hasMinMax = minValue > int.MinValue && maxValue < int.MaxValue;
                }
                else
                {
                    // With decimals the bounds are ±1.1E20 instead; a min of exactly -1.1E20 is
                    // not strictly greater, so HasMinMax is false.
                    hasMinMax = minValue > min && maxValue < max;
                }
            }

            keyValue.Min = minValue;
            keyValue.Max = maxValue;
            keyValue.HasMinMax = hasMinMax;
            keyValue.Precision = precision;
            keyValue.KeyInfo = keyInfo;

            keyValue.Value = val;
            // DateTime.Parse uses the current culture and throws FormatException on an empty or
            // unreadable timestamp, which stops the whole list.
            keyValue.TimeStamp = DateTime.Parse(timestamp);
            keyValue.Description = description;
            keyValue.Icon = icon;
            keyValue.Color = color;
            keyValue.Unit = unit;
            // Unit and UnitId both hold the raw unit name here; CheckUnit then treats UnitId as an
            // id into the units table.
            keyValue.UnitId = unitName;

            keyValue.Guid = guid;
        }

        private void ParseRegistrations(JToken jt, IRegistrationKv keyValue)
        {
            var registrations = jt.GetTokenString(KeyValueJson.REGISTRATIONS, string.Empty);
            // Only the presence of a non-empty registrations string is recorded; its content is
            // not read.
            var hasRegistrations = !string.IsNullOrEmpty(registrations);
            keyValue.HasRegistrations = hasRegistrations;
        }

        private void CheckUnit(IKeyValues keyValue, List<UnitsTable> units)
        {
            // An empty UnitId leaves Unit as it is, which is also empty, since both came from the
            // same name.
            if (!string.IsNullOrEmpty(keyValue.UnitId))
            {
                var unit = units.FirstOrDefault(i => i.Id == keyValue.UnitId);

                if (unit != null)
                {
                    keyValue.Unit = unit.Symbol;
                    keyValue.UnitDirection = unit.Direction;
                }
                else
                {
                    // An id missing from the units table clears both fields, so the row ends up
                    // with no unit at all.
                    keyValue.Unit = string.Empty;
                    keyValue.UnitId = string.Empty;
                }
            }
        }
        #endregion
    }
}
