using System;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// This is a command to get a screenshot of the remote screen of a controller
    /// </summary>
    public class GetRemoteScreenCommand : BaseServiceAccessCommand
    {
        #region Constructors
        public GetRemoteScreenCommand(string controllerId, int width, int height) : base(controllerId)
        {
            APIName = "GetRemoteScreen";

            this.width = width;
            this.height = height;
        }
        #endregion
        #region variables
        private Int32 width;
        private Int32 height;
        #endregion

        #region Properties
        /// <summary>
        /// The image bytes as the server sent them; null until a screenshot was received.
        /// </summary>
        public byte[] Image { get; private set; }
        #endregion

        #region Override methods
        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.GetRemoteScreen(mControllerId, width, height, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            Image = Result.Value.Bytes;
        }
        #endregion
    }
}
