/*
 * Creates and seeds the dashboard tables in the server database, after the shared key-values
 * storage has been set up. The key-info table is filled with a fixed default list only while it is
 * empty. The cache and update-timestamp tables are created or upgraded but start empty. ClearAll
 * empties just those two tables, so the key-info rows survive a clear. The default list is the
 * same poultry list whatever the company or product type.
 */
using System.Collections.Generic;

using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Database
{
    public class DashboardDatabase
    {
        public static void InitializeDatabase()
        {
            // The shared key-values setup runs before any dashboard table is touched, so callers
            // need only this one entry point.
            KeyValuesDatabase.InitializeDatabase();
            InitializeDashboardTables();
        }

        static void InitializeDashboardTables()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<DashboardLocalKeyInfosTable>();
            var count = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<DashboardLocalKeyInfosTable>();
            // Seeding only on an empty table means a restart never adds the defaults a second
            // time; if every row has been removed, the defaults are saved again on the next call.
            if (count == 0)
            {
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<DashboardLocalKeyInfosTable>(GetDefaultDetailKeyInfos(), true);
            }
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<DashboardKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<DashboardUpdateTimestampTable>();
        }

        /// <summary>
        /// The key-info table is left alone, so the chosen keys persist while cached values and
        /// timestamps are dropped.
        /// </summary>
        public static void ClearAll()
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            db.ClearTable<DashboardKeyValuesCacheTable>();
            db.ClearTable<DashboardUpdateTimestampTable>();
        }


        /// <summary>
        /// Always returns the poultry list, with no company or product switch, unlike the survey
        /// defaults.
        /// </summary>
        internal static IEnumerable<DashboardLocalKeyInfosTable> GetDefaultDetailKeyInfos()
        {
            return GetPoultryDefaultDetailKeyInfos();
        }

        internal static IEnumerable<DashboardLocalKeyInfosTable> GetPoultryDefaultDetailKeyInfos()
        {
            var defaultList = new List<DashboardLocalKeyInfosTable>();

            // The first six keys pass "default" as the second argument and null as the third. The
            // last two do the opposite, passing null and then the same fixed identifier string.
            defaultList.Add(new DashboardLocalKeyInfosTable("ClimateCategory/Temperature", "default", null));
            defaultList.Add(new DashboardLocalKeyInfosTable("ClimateCategory/Humidity", "default", null));
            defaultList.Add(new DashboardLocalKeyInfosTable("BroilerProdCategory/BroilerGroupWeightAsHatched", "default", null));
            defaultList.Add(new DashboardLocalKeyInfosTable("BroilerProdCategory/FeedTotalPerDay", "default", null));
            defaultList.Add(new DashboardLocalKeyInfosTable("BroilerProdCategory/WaterPerAnimalYesterday", "default", null));
            defaultList.Add(new DashboardLocalKeyInfosTable("BroilerProdCategory/BroilerGroupMortalityAsHatched", "default", null));

            defaultList.Add(new DashboardLocalKeyInfosTable("BroilerProdCategory/BroilerGroupFcr", null, "64437659-F173-4B77-9105-49B61A40D8E8"));
            defaultList.Add(new DashboardLocalKeyInfosTable("BroilerProdCategory/BroilerGroupPef", null, "64437659-F173-4B77-9105-49B61A40D8E8"));
            return defaultList;
        }
    }
}
