using System;
using VELSANIA.Core;
using VELSANIA.Core.VersionManager;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Main;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity
{
    /// <summary>
    /// Service access entity.
    /// </summary>
    public abstract class ServiceAccessEntity : BaseEntity
    {

        /// <summary>
        /// Returns a new entity on each access; in mock mode the server version is ignored.
        /// </summary>
        public static ServiceAccessEntity Instance
        {
            get
            {
                VersionHolder serverPluginVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.CONTROLLERS);
                // The server plugin version is read before the mock check, so it is fetched in
                // mock mode too.
                if (!CoreManager.Instance.Machine.IsMock)
                {
                    // Only major version 2 is supported outside mock mode; anything else falls
                    // through to the throw below.
                    if (serverPluginVersion.Major == 2)
                    {
                        return new ServiceAccessEntity_v2();
                    }
                }
                else
                {
                    return new MockServiceAccessEntity();
                }

                // The message names the reported server version to show which one was rejected.
                throw new NotSupportedException(string.Format("Unsupported version: {0}", serverPluginVersion));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity.ServiceAccessEntity"/> class.
        /// </summary>
        public ServiceAccessEntity()
        {

        }

        /// <summary>
        /// Gets the controllers.
        /// </summary>
        /// <returns>A controllers response.</returns>
        /// <param name="userState">User state.</param>
        /// <param name="completedHandler">Completed handler.</param>
        public virtual Object GetControllers(Object userState, OnRequestCompleted completedHandler)
        {
            // Base methods throw; the versioned or mock subclass supplies each request and returns
            // its own handle object.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the applications.
        /// </summary>
        /// <returns>A applications response.</returns>
        /// <param name="userState">User state.</param>
        /// <param name="completedHandler">Completed handler.</param>
        public virtual Object GetApplications(Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the remote screen.
        /// </summary>
        /// <returns>The remote screen.</returns>
        /// <param name="controllerId">Controller identifier.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="userState">User state.</param>
        /// <param name="completedHandler">Completed handler.</param>
        public virtual Object GetRemoteScreen(String controllerId, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            // Width and height are passed to the subclass with the request.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Activates the service access session.
        /// </summary>
        /// <returns>The activate service access.</returns>
        /// <param name="controllerId">Controller identifier.</param>
        /// <param name="activate">If set to <c>true</c> activate.</param>
        /// <param name="userState">User state.</param>
        /// <param name="completedHandler">Completed handler.</param>
        public virtual Object ActivateServiceAccess(String controllerId, Boolean activate, Object userState, OnRequestCompleted completedHandler)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Touches the screen.
        /// </summary>
        /// <returns>The screen.</returns>
        /// <param name="controllerId">Controller identifier.</param>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">Y.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="userState">User state.</param>
        /// <param name="completedHandler">Completed handler.</param>
        public virtual Object TouchScreen(String controllerId, Int32 x, Int32 y, Int32 width, Int32 height, Object userState, OnRequestCompleted completedHandler)
        {
            // The coordinates x and y are passed with width and height to the subclass.
            throw new NotSupportedException();
        }
    }
}
