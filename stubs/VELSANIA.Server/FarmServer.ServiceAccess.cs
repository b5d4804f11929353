// Stand-in for the farm server's CONTROLLERS plugin (service access to the controllers' screens):
// controllers, applications, screenshots, touches and activation from the data file, and the
// controller's web page settings behind /sa/controllers/{id}.
using System;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Server
{
    public partial class FarmServer
    {
        private const string CONTROLLERS = "/wa/api/controllers";

        partial void MapServiceAccess(WebApplication app)
        {
            app.MapGet(CONTROLLERS, (HttpRequest request) => Authorized(request, user => Json(new JObject
            {
                ["items"] = new JArray(Controllers().Select(c =>
                {
                    var item = (JObject)c.DeepClone();
                    item.Remove("screen");
                    item.Remove("webWidth");
                    return item;
                }))
            })));
            app.MapGet("/wa/api/applications", (HttpRequest request) => Authorized(request, user => Json(new JObject
            {
                ["items"] = mData["applications"] ?? new JArray()
            })));
            app.MapGet(CONTROLLERS + "/{id}/screen", (HttpRequest request, string id) => Authorized(request, user =>
            {
                var controller = ServiceAccessController(id);
                return controller == null ? Results.NotFound() : Results.Bytes(Convert.FromBase64String((string)controller["screen"] ?? ""), "image/png");
            }));
            app.MapPut(CONTROLLERS + "/{id}/activation", async (HttpRequest request, string id) =>
            {
                var body = await ReadBody(request);
                return Authorized(request, user =>
                {
                    var controller = ServiceAccessController(id);
                    if (controller == null)
                    {
                        return Results.NotFound();
                    }
                    // Only an activation asks for write access; a deactivation is always taken.
                    if ((bool)body["active"] && !((bool?)user["write"] ?? true))
                    {
                        return Results.StatusCode(StatusCodes.Status403Forbidden);
                    }
                    controller["serviceaccess"]["active"] = (bool)body["active"];
                    return Results.NoContent();
                });
            });
            app.MapPost(CONTROLLERS + "/{id}/touch", async (HttpRequest request, string id) =>
            {
                var body = await ReadBody(request);
                return Authorized(request, user =>
                {
                    var controller = ServiceAccessController(id);
                    if (controller == null)
                    {
                        return Results.NotFound();
                    }
                    // A controller takes touches only while its service access is active.
                    if (!((bool?)controller["serviceaccess"]["active"] ?? false))
                    {
                        return Results.Conflict();
                    }
                    controller["serviceaccess"]["touch"] = body;
                    return Results.NoContent();
                });
            });
            // The controller's own web page, signed in with Basic "Remote:<MAC>" (the MAC as
            // listed or in lower case).
            app.MapGet("/sa/controllers/{id}/api/gui/appsettings/meta", (HttpRequest request, string id) =>
            {
                var controller = Controllers().FirstOrDefault(c => (string)c["id"] == id);
                var mac = (string)controller?["macaddress"] ?? "";
                var header = request.Headers.Authorization.ToString();
                if (controller == null || !new[] { mac, mac.ToLowerInvariant() }.Any(m => header == "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("Remote:" + m))))
                {
                    return Results.Unauthorized();
                }
                return Results.Text(string.Format("<meta name=\"viewport\" content=\"width={0}\">", (string)controller["webWidth"] ?? "1280"), "text/html");
            });
        }

        private JToken[] Controllers()
        {
            return (mData["controllers"] ?? new JArray()).ToArray();
        }

        /// <summary>The controller with service access of that id, or null.</summary>
        private JToken ServiceAccessController(string id)
        {
            return Controllers().FirstOrDefault(c => (string)c["id"] == id && c["serviceaccess"] != null);
        }
    }
}
