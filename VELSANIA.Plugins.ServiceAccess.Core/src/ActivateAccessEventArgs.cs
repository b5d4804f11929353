using System;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Event Args for activate event.
    /// </summary>
    public class ActivateAccessEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Gets or sets the activate.
        /// </summary>
        /// <value>The activate.</value>
        public bool Activated { set; get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VELSANIA.Plugins.ServiceAccess.Core.ActivateAccessEventArgs"/> class.
        /// </summary>
        /// <param name="userState">User state.</param>
        public ActivateAccessEventArgs(Object userState):base(userState)
        {

        }
    }
}
