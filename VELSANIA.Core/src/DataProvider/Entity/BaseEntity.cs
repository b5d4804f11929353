using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Core.DataProvider.Entity
{
    /// <summary>
    /// The base of the classes that make the server's requests; each answer goes to the
    /// completed handler, and the returned request is the handle that cancels it.
    /// </summary>
    public abstract class BaseEntity
    {
        protected WaHttpRequest CreateRequest(string relativePath)
        {
            return CoreManager.Instance.Machine.CreateRequest(relativePath);
        }

        protected object Get(string relativePath, object userState, OnRequestCompleted completedHandler)
        {
            var request = CreateRequest(relativePath);
            request.Completed += completedHandler;
            return request.RequestAsync(userState);
        }

        protected object Send(string method, string relativePath, string data, object userState, OnRequestCompleted completedHandler)
        {
            var request = CreateRequest(relativePath);
            request.Completed += completedHandler;
            return request.UploadAsync(method, data, userState);
        }
    }

    /// <summary>The session requests: version info, sign in and out, rights, ping.</summary>
    public class SessionEntity : BaseEntity
    {
        public const string INFO_PATH = "wa/info";
        public const string SESSION_PATH = "wa/api/session";
        public const string PING_PATH = "wa/api/ping";

        public static SessionEntity Instance { get; } = new SessionEntity();

        public object GetSession(object userState, OnRequestCompleted completedHandler)
        {
            return Get(SESSION_PATH, userState, completedHandler);
        }
    }
}
