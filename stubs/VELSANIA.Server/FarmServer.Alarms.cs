// Stand-in for the farm server's alarm list: the active alarms of the data file.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Server
{
    public partial class FarmServer
    {
        partial void MapAlarms(WebApplication app)
        {
            app.MapGet("/wa/api/alarms", (HttpRequest request) => Authorized(request, user => Json(mData["alarms"] ?? new JArray())));
        }
    }
}
