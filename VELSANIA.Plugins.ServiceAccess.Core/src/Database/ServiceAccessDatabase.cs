using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Database
{
    public class ServiceAccessDatabase
    {

        /// <summary>
        /// The shared key-value tables (the locations the controllers view joins) are set up
        /// first, then the settings table in the app database, then the controller cache tables
        /// in the server database.
        /// </summary>
        public static void InitializeDatabase()
        {

            Common.KeyValues.Core.Database.KeyValuesDatabase.InitializeDatabase();
            DAL.Instance.AppDb.DbAccess.InitializeOrUpgrade<ServiceAccessSettingsTable>();
            DAL.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ControllersCacheTable>();
            DAL.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ControllerLocationCacheTable>();
            DAL.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ControllerApplicationCacheTable>();
            DAL.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ApplicationsCacheTable>();

        }

    }
}
