/*
 * Creates or upgrades the history plugin's batch cache table in the server database, and empties
 * it.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.History.Core.Controller;

namespace VELSANIA.Plugins.History.Core.Database
{
    /// <summary>The history tables, in the server database.</summary>
    public static class HistoryDatabase
    {
        public static void InitializeDatabase()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<BatchesCacheTable>();
        }

        /// <summary>
        /// Empties the cached batches. The table itself stays in place.
        /// </summary>
        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<BatchesCacheTable>();
        }
    }
}
