using VELSANIA.Core;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// The base of the commands that act on the remote screen of one controller
    /// </summary>
    public abstract class BaseServiceAccessCommand : APICommand
    {
        #region Constructors
        protected BaseServiceAccessCommand(string controllerId)
        {
            mControllerId = controllerId;
        }
        #endregion

        #region variables
        protected string mControllerId;
        #endregion
    }
}
