/*
 * Builds the version 2 service access requests. The two lists come from plain GETs on the
 * controllers and applications paths. Each controller action uses ControllerPath to form
 * controllers/{id}/{action}. The screen size goes into the query, and the activation flag or touch
 * point goes into a JSON body sent by PUT or POST.
 */
using System;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity
{
    /// <summary>
    /// The requests to the server's CONTROLLERS plugin, version 2.
    /// </summary>
    public class ServiceAccessEntity_v2 : ServiceAccessEntity
    {
        public const string CONTROLLERS_PATH = "wa/api/controllers";
        public const string APPLICATIONS_PATH = "wa/api/applications";

        private static string ControllerPath(string controllerId, string name)
        {
            // The id is escaped as a single path segment, and a null id becomes empty. For
            // example, id a/b with name screen gives wa/api/controllers/a%2Fb/screen, and a null
            // id gives wa/api/controllers//screen.
            return CONTROLLERS_PATH + "/" + Uri.EscapeDataString(controllerId ?? "") + "/" + name;
        }

        public override Object GetControllers(Object userState, OnRequestCompleted completedHandler)
        {
            return Get(CONTROLLERS_PATH, userState, completedHandler);
        }

        public override Object GetApplications(Object userState, OnRequestCompleted completedHandler)
        {
            return Get(APPLICATIONS_PATH, userState, completedHandler);
        }

        /// <summary>
        /// The answer is the image itself.
        /// </summary>
        public override Object GetRemoteScreen(String controllerId, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            // For example, 320 by 240 gives .../screen?width=320&height=240.
            return Get(ControllerPath(controllerId, "screen") + "?width=" + width + "&height=" + height, userState, completedHandler);
        }

        public override Object ActivateServiceAccess(String controllerId, Boolean activate, Object userState, OnRequestCompleted completedHandler)
        {
            // The body is {"active": true} or {"active": false}.
            var data = new JObject { ["active"] = activate };
            return Send("PUT", ControllerPath(controllerId, "activation"), data.ToString(), userState, completedHandler);
        }

        public override Object TouchScreen(String controllerId, Int32 x, Int32 y, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            // The body holds the touch point together with the screen size, for example
            // {"x":10,"y":20,"width":320,"height":240}.
            var data = new JObject { ["x"] = x, ["y"] = y, ["width"] = width, ["height"] = height };
            return Send("POST", ControllerPath(controllerId, "touch"), data.ToString(), userState, completedHandler);
        }
    }
}
