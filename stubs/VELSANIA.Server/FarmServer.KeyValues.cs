// Stand-in for the farm server's LOCATION_KV plugin: key infos, locations, units and key values
// from the data file, each key value answered in the format of the plugin's major version.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Server
{
    public partial class FarmServer
    {
        private const string KV = "/wa/api/locationkv/";

        partial void MapKeyValues(WebApplication app)
        {
            foreach (var list in new[] { "keyInfos", "locations", "units", "cameras" })
            {
                app.MapGet(KV + list.ToLowerInvariant(), (HttpRequest request) => Authorized(request, user => Json(Filter(mData[list] ?? new JArray(), request))));
            }
            app.MapGet(KV + "keyvalues", (HttpRequest request) => Authorized(request, user => Json(KeyValues(request))));
        }

        private static string[] Param(HttpRequest request, string name)
        {
            var value = request.Query[name].ToString();
            return string.IsNullOrEmpty(value) ? null : value.Split(',');
        }

        /// <summary>The items of the locations asked for, all without a locations parameter.</summary>
        private static JArray Filter(JToken items, HttpRequest request)
        {
            var locations = Param(request, "locations");
            return new JArray(items.Where(i => locations == null || locations.Contains((string)(i["location"] ?? i["guid"]))));
        }

        private JToken KeyValues(HttpRequest request)
        {
            var keys = Param(request, "keys") ?? new string[0];
            var basedOn = Param(request, "basedOn");
            var items = Filter(mData["keyValues"] ?? new JArray(), request).Where(kv =>
            {
                var keyInfo = ((string)kv["keyInfo"]).Split('/');
                return keys.Contains(keyInfo[1]) && (basedOn == null || basedOn.Contains(keyInfo[0]));
            });
            var major = (string)mData["plugins"].First(p => (string)p["name"] == "LOCATION_KV")["version"];
            if (major.StartsWith("1."))
            {
                return new JArray(items.Select(kv => new JObject
                {
                    ["Location"] = kv["location"],
                    ["Value"] = kv["value"],
                    ["TimeStamp"] = kv["timestamp"],
                    ["Description"] = kv["description"] ?? "",
                    ["Icon"] = kv["icon"] ?? "",
                    ["Color"] = kv["color"] ?? "",
                    ["Keyinfo"] = new JObject
                    {
                        ["Category"] = ((string)kv["keyInfo"]).Split('/')[0],
                        ["Name"] = ((string)kv["keyInfo"]).Split('/')[1],
                        ["Unit"] = Symbol((string)kv["unit"])
                    }
                }));
            }
            return new JObject
            {
                ["items"] = new JArray(items.Select(kv =>
                {
                    var item = new JObject
                    {
                        ["id"] = kv["id"],
                        ["relatedTo"] = "locations/" + kv["location"],
                        ["timestamp"] = kv["timestamp"],
                        ["description"] = kv["description"] ?? "",
                        ["icon"] = kv["icon"] ?? "",
                        ["color"] = kv["color"] ?? "",
                        ["actual"] = new JObject { ["display"] = kv["value"], ["unit"] = kv["unit"] ?? "", ["precision"] = kv["precision"] ?? 0 },
                        ["keyInfo"] = "keyinfos/" + kv["keyInfo"]
                    };
                    foreach (var name in new[] { "min", "max", "registrations" })
                    {
                        if (kv[name] != null)
                        {
                            item[name] = kv[name];
                        }
                    }
                    return item;
                }))
            };
        }

        private string Symbol(string unit)
        {
            var found = (mData["units"] ?? new JArray()).FirstOrDefault(u => (string)u["id"] == unit);
            return found == null ? "" : (string)found["symbol"];
        }
    }
}
