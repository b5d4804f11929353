using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// Event Args for the list of controllers with service access.
    /// </summary>
    public class ControllersEventArgs : BaseEventArgs
    {
        /// <summary>
        /// One row per application of a controller, with its location.
        /// </summary>
        public IEnumerable<ControllersView> Controllers { set; get; }

        public ControllersEventArgs(Object userState):base(userState)
        {

        }
    }
}
