/*
 * Creates or upgrades the layer plugin's tables and empties its cached data. Settings live in the
 * app database, while the key-value cache and update timestamps live in the server database.
 */
using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Core;
using VELSANIA.Plugins.Layer.Core.Model;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Plugins.Layer.Core.Database
{
    public class LayerDatabase
    {

        public static void InitializeDatabase()
        {

            // The shared key-values tables are set up before the layer's own tables.
            Common.KeyValues.Core.Database.KeyValuesDatabase.InitializeDatabase();
            InitializeSettings();
            InitializeLayerTables();

        }

        private static void InitializeSettings()
        {
            DAL.Instance.AppDb.DbAccess.InitializeOrUpgrade<LayerSettingsTable>();
        }

        private static void InitializeLayerTables()
        {
            DAL.Instance.ServerDb.DbAccess.InitializeOrUpgrade<LayerKeyValuesCacheTable>();
            DAL.Instance.ServerDb.DbAccess.InitializeOrUpgrade<LayerUpdateTimestampTable>();
        }

        /// <summary>
        /// Empties only the two server-database tables; the settings table in the app database
        /// keeps its rows.
        /// </summary>
        public static void ClearAll()
        {
            DAL.Instance.ServerDb.DbAccess.ClearTable<LayerKeyValuesCacheTable>();
            DAL.Instance.ServerDb.DbAccess.ClearTable<LayerUpdateTimestampTable>();
        }

    }
}
