/*
 * Creates or upgrades the key-value session tables in the server database and clears their cached
 * data. The session join runs only after the tables exist.
 */
using VELSANIA.Core;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Database
{
    /// <summary>The session tables shared by the key-value plugins, in the server database.</summary>
    public static class KeyValuesDatabase
    {
        public static void InitializeDatabase()
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            db.InitializeOrUpgrade<KeyInfosCacheTable>();
            db.InitializeOrUpgrade<LocationsCacheTable>();
            db.InitializeOrUpgrade<UnitsTable>();
            db.InitializeOrUpgrade<AlarmsCacheTable>();
            KeyValuesController.JoinSession();
        }

        /// <summary>
        /// Clears the key info, location and unit tables. AlarmsCacheTable, which
        /// InitializeDatabase sets up, is left as it is.
        /// </summary>
        public static void ClearAll()
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            db.ClearTable<KeyInfosCacheTable>();
            db.ClearTable<LocationsCacheTable>();
            db.ClearTable<UnitsTable>();
        }
    }
}
