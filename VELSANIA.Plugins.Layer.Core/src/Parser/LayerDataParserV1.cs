/*
 * Parses a version 1 server response, a JSON array of key-value objects, into layer key-value
 * cache rows, one row per array element; an empty array yields an empty list.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Plugins.Layer.Core.Model;
using Parser=VELSANIA.Core.ResourcesData.Parser;
using Newtonsoft.Json.Linq;
using VELSANIA.Plugins.Layer.Core.Database;

namespace VELSANIA.Plugins.Layer.Core.Parser
{
    public class LayerDataParserV1 : LayerDataParser
    {
        public LayerDataParserV1()
        {
        }

        public override List<LayerKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            var retList = new List<LayerKeyValuesCacheTable>();

            var responseContent = response.ParseAsJsArray();

            if (responseContent.Count > 0)
            {
                foreach (var responseItem in responseContent)
                {
                    // Get the basic key value information
                    var locationGuid = responseItem.GetTokenString("Location", "");
                    var value = responseItem.GetTokenString("Value", "");
                    var timeStamp = responseItem.GetTokenString("TimeStamp", "");
                    var description = responseItem.GetTokenString("Description", "");
                    var icon = responseItem.GetTokenString("Icon", "");
                    var color = responseItem.GetTokenString("Color", "");

                    // See if the key info has the unit information.
                    var keyInfoObject = responseItem.SelectToken("Keyinfo");
                    // The key info id is "Category/Name"; for example, category "Temp" and name
                    // "Max" give "Temp/Max".
                    var keyInfoGuid = keyInfoObject.GetTokenString("Category", "") + "/" + keyInfoObject.GetTokenString("Name", "");
                    var unit = keyInfoObject.GetTokenString("Unit", "").Trim();

                    var valueToInsert = new LayerKeyValuesCacheTable();
                    valueToInsert.LocationGuid = locationGuid;
                    valueToInsert.KeyInfo = keyInfoGuid;
                    // Value holds the display text with its unit: "12.5" and "kg" give "12.5 kg",
                    // and with no unit the trailing space is trimmed to "12.5".
                    valueToInsert.Value = string.Format("{0} {1}", value, unit).Trim();
                    // DateTime.Parse uses the current culture and throws on an empty or unreadable
                    // TimeStamp, which ends the whole parse.
                    valueToInsert.TimeStamp = System.DateTime.Parse(timeStamp);
                    valueToInsert.Description = description;
                    valueToInsert.Icon = icon;
                    valueToInsert.Color = color;
                    valueToInsert.Unit = unit;
                    // The row Guid is the key info id, so rows of the same key info at different
                    // locations share a Guid.
                    valueToInsert.Guid = valueToInsert.KeyInfo;

                    retList.Add(valueToInsert);
                }
            }

            return retList;
        }

    }
}
