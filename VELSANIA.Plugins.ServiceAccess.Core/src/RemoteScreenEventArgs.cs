using System;
using VELSANIA.Core;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Event Args for a screenshot of the remote screen.
    /// </summary>
    public class RemoteScreenEventArgs : BaseEventArgs
    {
        /// <summary>
        /// The image bytes; null or empty when there is no image.
        /// </summary>
        public byte[] ScreenShot { set; get; }

        /// <summary>
        /// Whether the user may touch the remote screen.
        /// </summary>
        public bool HasWriteAccess { set; get; }

        public RemoteScreenEventArgs(Object userState):base(userState)
        {

        }
    }
}
