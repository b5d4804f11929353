// Stand-in for the farm server that the app logs in to: a small HTTP server on loopback that
// answers the app's requests from a JSON data file and applies the writes it receives. As web
// servers do, it compresses an answer (br, gzip) when the request accepts it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Server
{
    public partial class FarmServer
    {
        private readonly string mFile;

        private JObject mLoaded;

        private DateTime mLoadedTime;

        private readonly ConcurrentDictionary<string, JToken> mSessions = new ConcurrentDictionary<string, JToken>();

        public FarmServer(string file)
        {
            mFile = file;
        }

        /// <summary>The farm's data: the data file, read again when it was changed since.</summary>
        private JObject mData
        {
            get
            {
                lock (mSessions)
                {
                    var time = File.GetLastWriteTimeUtc(mFile);
                    if (mLoaded == null || time != mLoadedTime)
                    {
                        mLoaded = JObject.Parse(File.ReadAllText(mFile));
                        mLoadedTime = time;
                    }
                    return mLoaded;
                }
            }
        }

        /// <summary>Stores a write the server received in its data file.</summary>
        private void Save()
        {
            lock (mSessions)
            {
                File.WriteAllText(mFile, mLoaded.ToString());
                mLoadedTime = File.GetLastWriteTimeUtc(mFile);
            }
        }

        /// <summary>Builds the server from --urls URL and --data FILE.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var file = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "farm.json");
            var server = new FarmServer(file);
            builder.Services.AddResponseCompression();
            var app = builder.Build();
            app.UseResponseCompression();
            server.Map(app);
            return app;
        }

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        private void Map(WebApplication app)
        {
            MapSession(app);
            MapKeyValues(app);
            MapServiceAccess(app);
            MapServiceAccessWeb(app);
            MapAlarms(app);
            MapPush(app);
        }

        partial void MapPush(WebApplication app);

        partial void MapKeyValues(WebApplication app);

        partial void MapServiceAccess(WebApplication app);

        partial void MapServiceAccessWeb(WebApplication app);

        partial void MapAlarms(WebApplication app);

        private void MapSession(WebApplication app)
        {
            app.MapGet("/wa/info", () => Json(new JObject
            {
                ["serverName"] = mData["serverName"],
                ["apiVersion"] = mData["apiVersion"],
                ["plugins"] = mData["plugins"]
            }));
            app.MapPost("/wa/api/session", async (HttpRequest request) =>
            {
                var login = await ReadBody(request);
                var user = mData["users"].FirstOrDefault(u => (string)u["name"] == (string)login["user"] && (string)u["password"] == (string)login["password"]);
                if (user == null)
                {
                    return Results.Unauthorized();
                }
                var token = Guid.NewGuid().ToString("N");
                mSessions[token] = user;
                return Json(Session(user, token));
            });
            app.MapGet("/wa/api/session", (HttpRequest request) => Authorized(request, user => Json(Session(user, null))));
            app.MapDelete("/wa/api/session", (HttpRequest request) => Authorized(request, user =>
            {
                mSessions.TryRemove(Token(request), out user);
                return Results.NoContent();
            }));
            app.MapGet("/wa/api/ping", (HttpRequest request) => Authorized(request, user => Results.Ok()));
        }

        private static JObject Session(JToken user, string token)
        {
            return new JObject
            {
                ["token"] = token,
                ["user"] = user["name"],
                ["guest"] = user["guest"] ?? false,
                ["write"] = user["write"] ?? true
            };
        }

        private static string Token(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") ? header.Substring(7) : string.Empty;
        }

        /// <summary>Answers for the signed-in user of the request (with the rights the data now gives), or 401.</summary>
        private IResult Authorized(HttpRequest request, Func<JToken, IResult> answer)
        {
            JToken user;
            return mSessions.TryGetValue(Token(request), out user) ? answer(mData["users"].FirstOrDefault(u => (string)u["name"] == (string)user["name"]) ?? user) : Results.Unauthorized();
        }

        private static async Task<JToken> ReadBody(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
            {
                var text = await reader.ReadToEndAsync();
                return string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
            }
        }

        private static IResult Json(JToken value)
        {
            return Results.Text(value.ToString(), "application/json");
        }
    }
}
