/*
 * Answers the service access requests in demo mode without a network. Each override builds its
 * answer from demo data or an empty body and passes it to Answer. Answer creates a placeholder
 * request on MOCK_URI and completes it on a background task. The controller id, size, activation
 * flag and touch point are ignored, so every call gets the same answer.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider.Net;

namespace VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity
{
    /// <summary>
    /// Answers the demo mode from Plugins/ServiceAccess/StaticValues of the demo data: the
    /// controllers (controllers.json), the applications and the demo screenshot; activation and
    /// touches succeed without data.
    /// </summary>
    public class MockServiceAccessEntity : ServiceAccessEntity
    {
        /// <summary>
        /// The handler runs on a thread-pool task that may finish before or after the request is
        /// returned, so callers must not depend on either order.
        /// </summary>
        private static object Answer(string path, WaHttpResponse response, Object userState, OnRequestCompleted completedHandler)
        {
            var request = new NullHttpRequest(Machine.MOCK_URI, path);
            Task.Run(() => completedHandler(request, new RequestCompletedEventArgs(response, null, false, userState)));
            return request;
        }

        public override Object GetControllers(Object userState, OnRequestCompleted completedHandler)
        {
            // With no demo file, the answer is still an object with an items array, just an empty
            // one.
            var data = new MockDataJsonReader().GetStaticValuesToken("Plugins/ServiceAccess", "controllers") ?? new JObject { ["items"] = new JArray() };
            return Answer("controllers", new NullHttpResponse(data.ToString()), userState, completedHandler);
        }

        public override Object GetApplications(Object userState, OnRequestCompleted completedHandler)
        {
            return Answer("applications", new NullHttpResponse(new MockServiceAccessApplicationsDataProvider().GetData()), userState, completedHandler);
        }

        public override Object GetRemoteScreen(String controllerId, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            // The image data is wrapped in a WaHttpResponse instead of a text NullHttpResponse,
            // because the answer is the image itself.
            return Answer("screen", new WaHttpResponse(new MockServiceAccessImageDataProvider().GetData()), userState, completedHandler);
        }

        public override Object ActivateServiceAccess(String controllerId, Boolean activate, Object userState, OnRequestCompleted completedHandler)
        {
            // The activate flag changes nothing here, so every activation gets the same empty
            // answer.
            return Answer("activation", new NullHttpResponse(string.Empty), userState, completedHandler);
        }

        public override Object TouchScreen(String controllerId, Int32 x, Int32 y, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            return Answer("touch", new NullHttpResponse(string.Empty), userState, completedHandler);
        }
    }
}
