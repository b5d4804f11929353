/*
 * Asks ServiceAccessEntity to switch one controller's service access on or off, using the flag
 * given at construction, and reports completion through HandleOnCompleted.
 */
using System;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// This is a command to activate or deactivate the service access of a controller
    /// </summary>
    public class ActivateAccessCommand : BaseServiceAccessCommand
    {
        #region Constructors
        public ActivateAccessCommand(string controllerId, bool activate) : base(controllerId)
        {
            APIName = "ActivateServiceAccess";

            // The flag is set only here, so switching the other way needs a new command built with
            // the opposite value.
            this.activate = activate;
        }
        #endregion
        #region variables
        private Boolean activate;
        #endregion

        #region Override methods
        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.ActivateServiceAccess(mControllerId, activate, this, HandleOnCompleted);
        }
        #endregion
    }
}
