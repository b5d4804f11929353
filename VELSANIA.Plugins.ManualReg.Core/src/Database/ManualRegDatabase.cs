/*
 * Creates or upgrades the ManualReg tables: the settings table in the app database, and the
 * key-info and cache tables in the server database, after the shared key-values tables. ClearAll
 * empties the three cache tables but keeps the local key infos and the settings.
 */
using System.Collections.Generic;

using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;

namespace VELSANIA.Plugins.ManualReg.Core.Database
{
    public class ManualRegDatabase
    {
		public static void InitializeDatabase()
		{
			KeyValuesDatabase.InitializeDatabase();

			InitializeSettings();

			InitializeManualRegTables();
		}

        private static void InitializeSettings()
        {
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<ManualRegSettingsTable>();
        }

		private static void InitializeManualRegTables()
		{
			CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ManualRegLocalKeyInfosTable>();
			// Defaults are seeded only into an empty table, so existing rows are left as they are
			// across starts.
			var count = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<ManualRegLocalKeyInfosTable>();
			if (count == 0)
				CoreManager.Instance.ServerDb.DbAccess.SaveItems(GetDefaultDetailKeyInfos(), true);

			CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ManualRegKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ManualRegReadOnlyKVCacheTable>();
			CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<ManualRegUpdateTimestampTable>();
        }

        public static void ClearAll()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ManualRegKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ManualRegReadOnlyKVCacheTable>();
			CoreManager.Instance.ServerDb.DbAccess.ClearTable<ManualRegUpdateTimestampTable>();
		}

        /// <summary>
        /// Two default key ids, stored only when the local key-info table is empty.
        /// ManualRegReadOnlyView matches them against KeyInfosCacheTable.Id and
        /// ManualRegReadOnlyKVCacheTable.KeyInfo.
        /// </summary>
        internal static IEnumerable<ManualRegLocalKeyInfosTable> GetDefaultDetailKeyInfos()
		{
			var defaultKeyInfos = new List<ManualRegLocalKeyInfosTable>
			{
				new ManualRegLocalKeyInfosTable("LocationCategory/HouseStatus"),
				new ManualRegLocalKeyInfosTable("LocationCategory/DayNumber")
			};

			return defaultKeyInfos;
		}
    }
}
