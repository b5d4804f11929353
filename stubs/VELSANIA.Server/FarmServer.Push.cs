// Stand-in for the farm server's push registrations: the devices that registered, kept in the
// data file under pushDevices.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Server
{
    public partial class FarmServer
    {
        partial void MapPush(WebApplication app)
        {
            app.MapPost("/wa/api/push/devices", async (HttpRequest request) =>
            {
                var device = await ReadBody(request);
                return Authorized(request, user =>
                {
                    var devices = mData["pushDevices"] as JArray ?? new JArray();
                    foreach (var old in devices.Where(d => (string)d["deviceId"] == (string)device["DeviceId"]).ToList())
                    {
                        old.Remove();
                    }
                    devices.Add(new JObject { ["deviceId"] = device["DeviceId"], ["token"] = device["Id"], ["platform"] = device["Platform"], ["language"] = device["Language"], ["user"] = user["name"] });
                    mData["pushDevices"] = devices;
                    Save();
                    return Results.NoContent();
                });
            });
        }
    }
}
