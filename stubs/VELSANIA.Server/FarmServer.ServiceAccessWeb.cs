// Stand-in for the web interface of the web-based controllers behind the farm server
// (/sa/controllers/{id}): the remote page, its app bundle's style sheet and script named by the
// controller's web version, and the screen mirror page, signed in with Basic "Remote:<MAC>".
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
        private const string WEB = "/sa/controllers/{id}";

        partial void MapServiceAccessWeb(WebApplication app)
        {
            app.MapGet(WEB, (HttpRequest request, HttpResponse response, string id) => WebController(request, response, id, controller => Results.Text(string.Format(
                "<html><head><title>{0}</title><link rel=\"stylesheet\" href=\"/sa/controllers/{1}/css/app.{2}.css\"><script src=\"/sa/controllers/{1}/js/app.{2}.js\"></script></head>"
                + "<body><h1>{0}</h1><p>Service access {3}</p></body></html>",
                controller["name"], id, controller["webVersion"], (bool?)controller["serviceaccess"]["active"] == true ? "active" : "inactive"), "text/html")));
            app.MapGet(WEB + "/screenmirror.html", (HttpRequest request, HttpResponse response, string id) => WebController(request, response, id, controller => Results.Text(string.Format(
                "<html><head><title>{0}</title></head><body><h1>{0}</h1><p>Screen mirror</p><img src=\"/sa/controllers/{1}/mirror.png\"></body></html>", controller["name"], id), "text/html")));
            app.MapGet(WEB + "/mirror.png", (HttpRequest request, HttpResponse response, string id) => WebController(request, response, id,
                controller => Results.Bytes(Convert.FromBase64String((string)controller["screen"] ?? ""), "image/png")));
            app.MapGet(WEB + "/{folder}/{file}", (HttpRequest request, HttpResponse response, string id, string folder, string file) => WebController(request, response, id, controller =>
            {
                var version = (string)controller["webVersion"];
                if (folder == "css" && file == "app." + version + ".css")
                {
                    return Results.Text("h1{font-size:20px}", "text/css");
                }
                if (folder == "js" && file == "app." + version + ".js")
                {
                    return Results.Text(string.Format("document.title='{0}';", controller["name"]), "application/javascript");
                }
                return Results.NotFound();
            }));
        }

        /// <summary>Answers for a web-based controller when the request signs in with its MAC (as listed or in lower case).</summary>
        private IResult WebController(HttpRequest request, HttpResponse response, string id, Func<JToken, IResult> answer)
        {
            var controller = ServiceAccessController(id);
            if (controller == null || !((bool?)controller["serviceaccess"]["nextgenserviceaccess"] ?? false))
            {
                return Results.NotFound();
            }
            var mac = (string)controller["macaddress"] ?? "";
            var header = request.Headers.Authorization.ToString();
            if (!new[] { mac, mac.ToLowerInvariant() }.Any(m => header == "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("Remote:" + m))))
            {
                response.Headers.WWWAuthenticate = "Basic realm=\"" + controller["name"] + "\"";
                return Results.Unauthorized();
            }
            return answer(controller);
        }
    }
}
