/*
 * Creates and seeds the survey tables: a settings table in the app database, and in the server
 * database summary and detail key-info tables plus caches for summary values, detail values and
 * cameras. Each key-info table is seeded with a default list only while it is empty. That list is
 * picked by the company and product type constants, and the pig lists also depend on the plugin
 * host. ClearAll empties the three server-database caches and keeps the settings and key-info
 * tables.
 */
using System.Collections.Generic;

using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Database
{
    public class SurveyDatabase
    {
        /// <summary>
        /// The shared key-values storage is set up first, then settings, then summary tables, then
        /// detail tables. The summary and detail steps touch different tables, and each seeds only
        /// its own key-info table.
        /// </summary>
        public static void InitializeDatabase()
        {
            KeyValuesDatabase.InitializeDatabase();
            InitializeSettings();
            InitializeSummaryTables();
            InitializeDetailTables();
        }

        static void InitializeSettings()
        {
            // The settings table lives in the app database, not the server database, so ClearAll,
            // which works only on the server database, never touches it.
            CoreManager.Instance.AppDb.DbAccess.InitializeOrUpgrade<SurveySettingsTable>();
        }

        static void InitializeDetailTables()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveyDetailLocalKeyInfosTable>();
            // Seeding happens only while the table has no rows, so later starts keep the stored
            // key-infos instead of adding the defaults again.
            var count = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<SurveyDetailLocalKeyInfosTable>();
            if (count == 0)
            {
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<SurveyDetailLocalKeyInfosTable>(GetDefaultDetailKeyInfos(), true);
            }
            // The detail cache is created after seeding and starts empty; it is one of the tables
            // ClearAll empties.
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveyDetailKeyValuesCacheTable>();
        }

        static void InitializeSummaryTables()
        {
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveySummaryLocalKeyInfosTable>();
            // Same seed-when-empty rule as the detail table. If the chosen list is empty, for
            // example the pig list when there is no plugin host, nothing is saved and the count
            // stays 0. The defaults are then tried again on the next start.
            var count = CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<SurveySummaryLocalKeyInfosTable>();
            if (count == 0)
            {
                CoreManager.Instance.ServerDb.DbAccess.SaveItems<SurveySummaryLocalKeyInfosTable>(GetDefaultSummaryKeyInfos(), true);
            }

            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<SurveySummaryKeyValuesCacheTable>();
            // The camera cache is created together with the summary tables, and ClearAll empties
            // it along with both value caches.
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<CamerasCacheTable>();
        }

        /// <summary>
        /// Only the caches are emptied. The key-info tables, which hold the set of keys to show,
        /// and the settings table are kept.
        /// </summary>
        public static void ClearAll()
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            db.ClearTable<SurveySummaryKeyValuesCacheTable>();
            db.ClearTable<SurveyDetailKeyValuesCacheTable>();
            db.ClearTable<CamerasCacheTable>();
        }

        /// <summary>
        /// Picks the summary defaults by company and product line. Any product line of that company
        /// other than Broiler or Layer falls through to the pig list, and every other company gets
        /// the MELVORIO list whatever its product line.
        /// </summary>
        internal static IEnumerable<SurveySummaryLocalKeyInfosTable> GetDefaultSummaryKeyInfos()
        {
            // Worked counts: Broiler gives 12 keys and Layer gives 7. Any other product of that
            // company gives 0, 4 or 7, depending on the plugin host. Every other company gets 12.
            if (AppConstants.COMPANY == ApplicationInfo.AppCompanyType.PelvoZa)
            {
                if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Broiler)
                {
                    return GetPoultryDefaultSummaryKeyInfos();
                }
                else if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer)
                {
                    return GetLayerDefaultSummaryKeyInfos();
                }
                else
                {
                    return GetPigDefaultSummaryKeyInfos();
                }
            }
            else
            {
                return GetMELVORIODefaultSummaryKeyInfos();
            }
        }

        internal static IEnumerable<SurveyDetailLocalKeyInfosTable> GetDefaultDetailKeyInfos()
        {
            // Uses the same branches as the summary selection, so a company and product pair gets
            // summary and detail defaults from the same family of lists. The detail counts are
            // Broiler 12, Layer 6, other products 0, 4 or 7, and other companies 12.
            if (AppConstants.COMPANY == ApplicationInfo.AppCompanyType.PelvoZa)
            {
                if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Broiler)
                {
                    return GetPoultryDefaultDetailKeyInfos();
                }
                else if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer)
                {
                    return GetLayerDefaultDetailKeyInfos();
                }
                else
                {
                    return GetPigDefaultDetailKeyInfos();
                }
            }
            else
            {
                return GetMELVORIODefaultDetailKeyInfos();
            }
        }

        /// <summary>
        /// Holds the same 12 keys in the same order as the poultry summary list. The two are
        /// separate lists, so editing one does not change the other.
        /// </summary>
        internal static IEnumerable<SurveySummaryLocalKeyInfosTable> GetMELVORIODefaultSummaryKeyInfos()
        {
            var defaultList = new List<SurveySummaryLocalKeyInfosTable>();

            defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/HouseStatus"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/DayNumber"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BirdsAliveAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Temperature"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Humidity"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/OutsideTemp"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BroilerGroupWeightAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BroilerGroupMortalityAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/FeedPerAnimalYesterday"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/WaterPerAnimalYesterday"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BroilerGroupFcr"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("CameraCategory/Camera"));

            return defaultList;
        }

        /// <summary>
        /// Chosen only for the Broiler product type. It holds 12 keys across the location, broiler
        /// production, climate and camera categories.
        /// </summary>
        internal static IEnumerable<SurveySummaryLocalKeyInfosTable> GetPoultryDefaultSummaryKeyInfos()
        {
            var defaultList = new List<SurveySummaryLocalKeyInfosTable>();

            defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/HouseStatus"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/DayNumber"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BirdsAliveAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Temperature"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Humidity"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/OutsideTemp"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BroilerGroupWeightAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BroilerGroupMortalityAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/FeedPerAnimalYesterday"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/WaterPerAnimalYesterday"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BroilerGroupFcr"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("CameraCategory/Camera"));

            return defaultList;
        }

        /// <summary>
        /// Keeps the location, climate and camera keys and BirdsAliveAsHatched but drops the
        /// weight, mortality, feed, water and FCR keys, giving 7 entries.
        /// </summary>
        internal static IEnumerable<SurveySummaryLocalKeyInfosTable> GetLayerDefaultSummaryKeyInfos()
        {
            var defaultList = new List<SurveySummaryLocalKeyInfosTable>();

            defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/HouseStatus"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/DayNumber"));
            // This is the only key that differs between the layer summary and layer detail lists,
            // since the detail list has no BirdsAliveAsHatched entry.
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("BroilerProdCategory/BirdsAliveAsHatched"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Temperature"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Humidity"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/OutsideTemp"));
            defaultList.Add(new SurveySummaryLocalKeyInfosTable("CameraCategory/Camera"));

            return defaultList;
        }

        /// <summary>
        /// Identical to the poultry detail list, with 12 keys in the same order, and it matches
        /// both 12-key summary lists key for key.
        /// </summary>
        internal static IEnumerable<SurveyDetailLocalKeyInfosTable> GetMELVORIODefaultDetailKeyInfos()
        {
            var defaultList = new List<SurveyDetailLocalKeyInfosTable>();

            defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/HouseStatus"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/DayNumber"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BirdsAliveAsHatched"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Temperature"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Humidity"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/OutsideTemp"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BroilerGroupWeightAsHatched"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BroilerGroupMortalityAsHatched"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/FeedPerAnimalYesterday"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/WaterPerAnimalYesterday"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BroilerGroupFcr"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("CameraCategory/Camera"));

            return defaultList;
        }

        internal static IEnumerable<SurveyDetailLocalKeyInfosTable> GetPoultryDefaultDetailKeyInfos()
        {
            var defaultList = new List<SurveyDetailLocalKeyInfosTable>();

            defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/HouseStatus"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/DayNumber"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BirdsAliveAsHatched"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Temperature"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Humidity"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/OutsideTemp"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BroilerGroupWeightAsHatched"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BroilerGroupMortalityAsHatched"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/FeedPerAnimalYesterday"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/WaterPerAnimalYesterday"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("BroilerProdCategory/BroilerGroupFcr"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("CameraCategory/Camera"));

            return defaultList;
        }

        /// <summary>
        /// Six keys, which is the layer summary list minus BirdsAliveAsHatched.
        /// </summary>
        internal static IEnumerable<SurveyDetailLocalKeyInfosTable> GetLayerDefaultDetailKeyInfos()
        {
            var defaultList = new List<SurveyDetailLocalKeyInfosTable>();

            defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/HouseStatus"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/DayNumber"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Temperature"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Humidity"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/OutsideTemp"));
            defaultList.Add(new SurveyDetailLocalKeyInfosTable("CameraCategory/Camera"));

            return defaultList;
        }

        /// <summary>
        /// Returns an empty list when there is no plugin host, which leaves the summary key-info
        /// table unseeded. With a host, a supported "Climate" plugin yields 7 climate and location
        /// keys; otherwise the 4 sow, boar, finishing-pig and alarm count keys are used.
        /// </summary>
        internal static IEnumerable<SurveySummaryLocalKeyInfosTable> GetPigDefaultSummaryKeyInfos()
        {
            var defaultList = new List<SurveySummaryLocalKeyInfosTable>();

            // The null check comes first so IsSupportedPlugin is only called on an existing host.
            if (CoreManager.Instance.PluginHost != null)
            {
                if (CoreManager.Instance.PluginHost.IsSupportedPlugin("Climate") == true)
                {
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Temperature"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/TempSetpoint"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/Humidity"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/HumiditySetpoint"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("ClimateCategory/VentDemand"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/DayNumber"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("LocationCategory/HouseStatus"));
                }
                else
                {
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("Sow/SowCount"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("Sow/BoarCount"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("FinishingPig/FinishingPigCount"));
                    defaultList.Add(new SurveySummaryLocalKeyInfosTable("Alarm/AlarmCount"));
                }
            }

            return defaultList;
        }

        /// <summary>
        /// Mirrors the pig summary list key for key, so under the same plugin host both key-info
        /// tables get identical pig defaults.
        /// </summary>
        internal static IEnumerable<SurveyDetailLocalKeyInfosTable> GetPigDefaultDetailKeyInfos()
        {
            var defaultList = new List<SurveyDetailLocalKeyInfosTable>();

            if (CoreManager.Instance.PluginHost != null)
            {
                // The same "Climate" check as in the summary list decides between climate-based
                // keys and count-based keys.
                if (CoreManager.Instance.PluginHost.IsSupportedPlugin("Climate") == true)
                {
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Temperature"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/TempSetpoint"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/Humidity"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/HumiditySetpoint"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("ClimateCategory/VentDemand"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/DayNumber"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("LocationCategory/HouseStatus"));
                }
                else
                {
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("Sow/SowCount"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("Sow/BoarCount"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("FinishingPig/FinishingPigCount"));
                    defaultList.Add(new SurveyDetailLocalKeyInfosTable("Alarm/AlarmCount"));
                }
            }

            return defaultList;
        }
    }
}
