/*
 * Sends a single touch at (x, y), along with width and height, to a controller's remote screen.
 * The constructor stores the values and sets APIName. APICall passes them with mControllerId to
 * ServiceAccessEntity.TouchScreen, using HandleOnCompleted as the callback.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Entity;
using Common.Data;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// This is a command to send a touch to the remote screen of a controller
    /// </summary>
    public class TouchCommand : BaseServiceAccessCommand
    {
        #region Constructors
        public TouchCommand(string controllerId, int x, int y, int width, int height) : base(controllerId)
        {
            APIName = "Touch";

            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        #endregion
        #region variables
        /// <summary>
        /// Kept as given and passed unchanged into the request.
        /// </summary>
        private Int32 x;
        private Int32 y;
        private Int32 width;
        private Int32 height;
        #endregion

        #region Override methods
        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.TouchScreen(mControllerId, x, y, width, height, this, HandleOnCompleted);
        }
        #endregion
    }
}
