using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Plugins.ServiceAccess.Core.Parser;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// This is a command to get the list of controllers and cache it with their locations and
    /// applications
    /// </summary>
    public class GetControllersCommand : APICommand
    {
        #region Constructors
        public GetControllersCommand()
        {
            APIName = "GetControllers";
        }
        #endregion

        #region Override methods
        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.GetControllers(this, HandleOnCompleted);
        }

        /// <summary>
        /// The child lists are not saved with their controller, so they go to their own tables.
        /// </summary>
        protected override void ParseResult()
        {
            List<ControllersCacheTable> controllers = ServiceAccessDataParser.Instance.ParseControllers(Result.Value);
            var db = CoreManager.Instance.ServerDb.DbAccess;
            db.ClearTable<ControllersCacheTable>();
            db.ClearTable<ControllerLocationCacheTable>();
            db.ClearTable<ControllerApplicationCacheTable>();
            db.SaveItems(controllers);
            db.SaveItems(controllers.SelectMany(c => c.Locations));
            db.SaveItems(controllers.SelectMany(c => c.Applications));
        }
        #endregion
    }
}
