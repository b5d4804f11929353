/*
 * Fetches the application list through ServiceAccessEntity and replaces the local cache with it.
 * APICall starts the request with HandleOnCompleted as its callback. ParseResult then empties
 * ApplicationsCacheTable, parses Result.Value into rows and saves them.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Entity;
using Common.Data;
using System.Collections.Generic;
using Common.Util;
using VELSANIA.Plugins.ServiceAccess.Core.Parser;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// This is a command to get the list of applications and cache it
    /// </summary>
    public class GetApplicationsCommand : APICommand
    {
        #region Constructors
        public GetApplicationsCommand()
        {
            APIName = "GetApplications";
        }
        #endregion

        #region Override methods
        protected override object APICall()
        {
            return ServiceAccessEntity.Instance.GetApplications(this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // Clear cached data first
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ApplicationsCacheTable>();
            // The table is already cleared at this point, so a reply that parses to no rows leaves
            // the cache empty rather than keeping the old applications.
            List<ApplicationsCacheTable> apps = ServiceAccessDataParser.Instance.ParseApplications(Result.Value);
            if (apps.Count > 0)
            {
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(apps);
            }
        }
        #endregion
    }
}
