/*
 * Builds the GET requests for the location key-value API under PATH and, in demo mode, answers the
 * same requests from bundled JSON. Callers get the entity from Instance, which picks the mock
 * subclass when the machine is a mock. Each public method forms a resource name and a query string
 * and passes them to the virtual Get. The mock therefore only overrides that one method. Answers
 * reach the completion handler, and the returned object is the request.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity
{
    /// <summary>
    /// The requests to the server's LOCATION_KV plugin; in the demo mode the answers come from
    /// the demo data files.
    /// </summary>
    public class LocationsKvEntity : BaseEntity
    {
        public const string PATH = "wa/api/locationkv/";

        public static LocationsKvEntity Instance
        {
            // A new instance on every read, so IsMock is checked each time.
            get { return CoreManager.Instance.Machine.IsMock ? new MockLocationsKvEntity() : new LocationsKvEntity(); }
        }

        protected virtual object Get(string name, string query, object userState, OnRequestCompleted completedHandler)
        {
            // Joins path, name and query. For example, keyvalues with ?keys=a gives
            // wa/api/locationkv/keyvalues?keys=a.
            return Get(PATH + name + query, userState, completedHandler);
        }

        /// <summary>The key values of the keys (server key names), optionally of the based-on categories and locations only.</summary>
        public object GetKeyvalues(string[] basedOn, string[] keys, string[] locations, object userState, OnRequestCompleted completedHandler)
        {
            // keys is always the first parameter, even when null or empty (then ?keys=), and the
            // mock depends on this when it splits at the first ampersand. The joined list is
            // encoded as a whole, so its commas become %2C.
            var query = "?keys=" + WebUtility.UrlEncode(string.Join(",", keys ?? new string[0]));
            if (basedOn != null)
            {
                query += "&basedOn=" + WebUtility.UrlEncode(string.Join(",", basedOn));
            }
            if (locations != null)
            {
                query += "&locations=" + WebUtility.UrlEncode(string.Join(",", locations));
            }
            return Get("keyvalues", query, userState, completedHandler);
        }

        public object GetCameras(string[] locations, object userState, OnRequestCompleted completedHandler)
        {
            // Without locations the request has no query at all.
            return Get("cameras", locations == null ? "" : "?locations=" + WebUtility.UrlEncode(string.Join(",", locations)), userState, completedHandler);
        }

        public object GetKeyInfos(object userState, OnRequestCompleted completedHandler)
        {
            return Get("keyinfos", "", userState, completedHandler);
        }

        public object GetLocations(object userState, OnRequestCompleted completedHandler)
        {
            return Get("locations", "", userState, completedHandler);
        }

        public object GetUnits(object userState, OnRequestCompleted completedHandler)
        {
            return Get("units", "", userState, completedHandler);
        }
    }

    /// <summary>Answers from Plugins/KeyValues/StaticValues/{name}.json of the demo data.</summary>
    public class MockLocationsKvEntity : LocationsKvEntity
    {
        protected override object Get(string name, string query, object userState, OnRequestCompleted completedHandler)
        {
            // A placeholder request on MOCK_URI with the same path, returned just like a real one.
            var request = new NullHttpRequest(Machine.MOCK_URI, PATH + name + query);
            // A missing demo file gives an empty array.
            var data = new MockDataJsonReader().GetStaticValuesToken("Plugins/KeyValues", name) ?? new JArray();
            if (name == "keyvalues")
            {
                // Recovers the keys from the first ampersand-separated part of the query, minus
                // the ?keys= prefix, decoded and split at commas. For example,
                // ?keys=a%2Cb&locations=x gives {a, b}.
                var keys = WebUtility.UrlDecode(query.Split('&')[0].Substring("?keys=".Length)).Split(',');
                // Expects the demo file to be an object holding the key-value array under ROOT.
                var root = (JArray)data[VELSANIA.Core.ResourcesData.Parser.V2.KeyValueJson.ROOT];
                // An item stays only if the last slash-separated segment of its key info is one of
                // the keys. ToList copies the items first, so removing them from root does not
                // disturb the loop.
                foreach (var item in root.ToList().Where(i => !keys.Contains(((string)i[VELSANIA.Core.ResourcesData.Parser.V2.KeyValueJson.KEYINFO]).Split('/').Last())))
                {
                    item.Remove();
                }
            }
            // The handler runs on a thread-pool task, which may finish before or after the request
            // is returned. The response carries the filtered JSON as text.
            Task.Run(() => completedHandler(request, new RequestCompletedEventArgs(new NullHttpResponse(data.ToString()), null, false, userState)));
            return request;
        }
    }
}
