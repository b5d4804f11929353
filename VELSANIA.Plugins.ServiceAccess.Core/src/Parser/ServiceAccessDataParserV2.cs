/*
 * Turns version 2 server JSON responses into cache-table rows for controllers and applications.
 * Both parse methods read the response's "items" array, skip null entries and fill absent string
 * fields with empty strings. ParseControllers also builds per-controller application and location
 * link rows whose positional Index values let ControllersView pair the n-th application with the
 * n-th location.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.ServiceAccess.Core.Parser
{
	/// <summary>
	/// Service access data parser.
	/// </summary>
	public class ServiceAccessDataParserV2 : ServiceAccessDataParser
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="VELSANIA.Plugins.ServiceAccess.Core.Parser.ServiceAccessDataParserV2"/> class.
		/// </summary>
		public ServiceAccessDataParserV2()
		{

		}

		/// <summary>
		/// Parses the V2 controllers.
		/// </summary>
		/// <returns>The controllers.</returns>
		/// <param name="response">Response.</param>
		public override List<ControllersCacheTable> ParseControllers(WaHttpResponse response)
		{
			List<ControllersCacheTable> controllers = new List<ControllersCacheTable>();
			var jsToken = response.ParseAsJsToken();
            // The response must contain an "items" array; each element describes one controller.
            JArray jarray = jsToken.SelectToken("items") as JArray;
            foreach (var item in jarray)
            {
                if (item != null)
                {
                    var new_controller = new ControllersCacheTable();
                    new_controller.Id = item.GetTokenString("id", "");
                    new_controller.Name = item.GetTokenString("name", "");
                    new_controller.MacAddress = item.GetTokenString("macaddress", "");
                    // ServiceAccess is set only when a "serviceaccess" object is present;
                    // otherwise both flags keep their default false, and ControllersView leaves
                    // such controllers out.
                    if (item.SelectToken("serviceaccess") != null)
                    {
                        new_controller.ServiceAccess = true;
                        Boolean isWebBased = item.SelectToken("serviceaccess").Value<Boolean>("nextgenserviceaccess");
                        new_controller.IsServiceAccessWebBased = isWebBased;
                    }
                    // Both link lists are created even when the response lists no applications or
                    // locations, so callers get empty lists rather than null.
                    new_controller.Applications = new List<ControllerApplicationCacheTable>();
                    new_controller.Locations = new List<ControllerLocationCacheTable>();
                    Int32 indexApp = 0;
                    JArray applications = item.SelectToken("applications") as JArray;
                    if (applications != null)
                    {
                        foreach (var app in applications)
                        {
                            // Each application entry is stored as its token text with a zero-based
                            // Index in array order.
                            new_controller.Applications.Add(new ControllerApplicationCacheTable() { Id = new_controller.Id, Index = indexApp, Application = app.ToString() });
                            indexApp++;
                        }

                    }
                    // Resetting the counter makes location indices start at 0 too; ControllersView
                    // joins on ca.[Index] = cl.[Index], so applications ["a","b"] and locations
                    // ["x","y"] pair a with x and b with y.
                    indexApp = 0;
                    JArray locations = item.SelectToken("locations") as JArray;
                    if (locations != null)
                    {
                        foreach (var loc in locations)
                        {
                            new_controller.Locations.Add(new ControllerLocationCacheTable() { Id = new_controller.Id, Index = indexApp, Location = loc.ToString() });
                            indexApp++;
                        }
                    }
                    controllers.Add(new_controller);
                }

            }

            return controllers;
        }

		public override List<ApplicationsCacheTable> ParseApplications(WaHttpResponse response)
		{
			List<ApplicationsCacheTable> applications = new List<ApplicationsCacheTable>();
			var jsToken = response.ParseAsJsToken();
            // Same shape as controllers: each non-null item under "items" becomes one
            // ApplicationsCacheTable with id, name and type, defaulting to empty strings.
            JArray jarray = jsToken.SelectToken("items") as JArray;
            foreach (var item in jarray)
            {
                if (item != null)
                {
                    var new_app = new ApplicationsCacheTable();
                    new_app.Id = item.GetTokenString("id", "");
                    new_app.Name = item.GetTokenString("name", "");
                    new_app.Type = item.GetTokenString("type", "");
                    applications.Add(new_app);
                }

            }

            return applications;
		}
	}
}
