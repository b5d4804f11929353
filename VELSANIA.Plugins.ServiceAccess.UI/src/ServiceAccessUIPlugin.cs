/*
 * Registers Service Access as a plugin in the "Menu" category, supplying its display strings,
 * icons and core plugin. OnCreated initialises the database and creates the controller and listing
 * cache data. Invoke reads ListingCacheData.CacheManager, so OnCreated must run before Invoke.
 * Invoke updates the cache duration and then shows ServiceAccessSummaryFragment, and
 * UpdateRefreshFlag marks the listing for reload.
 */
using Common.Helper;
using Common.Plugins;
using VELSANIA.Plugins.ServiceAccess.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Database;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.UI.Main;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    [Plugin(CategoryName = "Menu", Name = ServiceAccessUIPlugin.NAME)]
    public class ServiceAccessUIPlugin: BaseUIPlugin
    {
        public ServiceAccessCacheData ListingCacheData { get; set; }
        public ServiceAccessController Controller { get; set; }

        public const string NAME = "ServiceAccess";

        public override string DisplayCategory
        {
            get { return VELSANIA.Core.Resources.Strings.Strings.LeftMenu_Header_Menu; }
        }

        public override string DisplayName
        {
            get { return ServiceAccessStrings.ServiceAccessPlugin_DisplayName; }
        }

        public override string DisplayIconPath
        {
            get { return @"ic_service_access"; }
        }

        public override string DisabledDisplayIconPath
        {
            get { return @"ic_service_access_disabled"; }
        }

        /// <summary>
        /// A new core plugin instance is created on each access.
        /// </summary>
        public override IPlugin CorePlugin
        {
            get { return new ServiceAccessPlugin(); }
        }

        public ServiceAccessUIPlugin()
        {
           
        }

        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            base.OnCreated(host, userParam, toInitialize);
            ServiceAccessDatabase.InitializeDatabase();
            Controller = new ServiceAccessController();
            // The constructor's Reset sets CacheManager to null, and the initializer then replaces
            // it; both flags start true.
            ListingCacheData = new ServiceAccessCacheData
            {
                CacheManager = new CacheManager()
            };
        }

        public override void OnDestroyed(PluginsHost host)
        {
            base.OnDestroyed(host);

        }

        public override void Invoke(PluginsHost host, object param)
        {
            // Uses the CacheManager created in OnCreated; after a Reset it would be null here.
            UpdateCacheDuration(ListingCacheData.CacheManager);
            SwitchContent(new ServiceAccessSummaryFragment(), param);
        }

        /// <summary>
        /// Only a non-null argument sets the flag; null leaves it unchanged, and nothing here ever
        /// clears it.
        /// </summary>
        public void UpdateRefreshFlag(object obj = null)
        {
            if (obj != null)
            {
                ListingCacheData.NeedRefreshFlag = true;
            }
        }

        /// <summary>
        /// Holds the listing's cache state: the cache manager, whether a reload is due and whether
        /// the first load is still pending.
        /// </summary>
        public class ServiceAccessCacheData
        {
            public CacheManager CacheManager { get; set; }
            public bool NeedRefreshFlag { get; set; }
            public bool IsFirstLoad { get; set; }

            public ServiceAccessCacheData()
            {
                Reset();
            }

            /// <summary>
            /// Clears CacheManager, so a new one must be assigned before Invoke uses it again.
            /// </summary>
            public void Reset()
            {
                CacheManager = null;
                NeedRefreshFlag = true;
                IsFirstLoad = true;
            }
        }
    }
}
