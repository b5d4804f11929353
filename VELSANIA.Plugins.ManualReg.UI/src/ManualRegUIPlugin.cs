/*
 * Exposes the manual-registration screen as a menu plugin: it supplies the menu texts and icon
 * names, opens ManualRegMainFragment when invoked, and returns a key-value editor controller as a
 * key info subscriber. It also keeps one cache record per group in DetailCacheData, created on
 * demand by GetDetailCacheData; the dictionary must be assigned before the first lookup, as this
 * class never creates it.
 */
using System.Collections.Generic;
using Android.App;
using Common.Helper;
using Common.Plugins;
using VELSANIA.UI.Main;
using VELSANIA.UI.Plugins;
using VELSANIA.Plugins.ManualReg.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegKeyValue;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.Plugins.ManualReg.UI
{
    [Plugin(CategoryName = "Menu", Name = NAME)]
    public class ManualRegUIPlugin : BaseUIPlugin, IKeyInfoSubscriber
    {
        public const string NAME = "ManualReg";

        public Dictionary<string, ManualRegCacheData> DetailCacheData { get; set; }

        #region BaseUIPlugin methods

        public override string DisplayCategory
        {
            get
            {
                return Strings.LeftMenu_Header_Menu;
            }
        }

        public override string DisplayName
        {
            get
            {
                return ManualRegStrings.ManualReg_Plugin_DisplayName;
            }
        }

        public override string DisplayIconPath
        {
            get
            {
                return "ic_menu_manualreg";
            }
        }

        public override string DisabledDisplayIconPath
        {
            get
            {
                return "ic_menu_manualreg_disabled";
            }
        }

        /// <summary>
        /// Get ManualReg plugin core of ManualReg plugin library.
        /// </summary>
        public override IPlugin CorePlugin
        {
            // Each read builds a new core plugin instance, so no state is shared between reads.
            get { return new Core.ManualRegPlugin(); }
        }

        public override void Invoke(PluginsHost host, object param)
        {
            SwitchContent(new ManualRegMainFragment(), param);
        }

        #endregion

        #region IKeyInfoSubscriber Members

        public IKeyInfoController GetKeyInfoController(object obj = null)
        {
            return new ManualRegKeyValueEditorController();
        }

        #endregion

        public ManualRegCacheData GetDetailCacheData(string group)
        {
            ManualRegCacheData result;
            // A first call with group "A" creates and stores a record; later calls with "A" return
            // that same record.
            if (!DetailCacheData.ContainsKey(group))
            {
                // The constructor's Reset sets CacheManager to null, so this initializer, which
                // runs after it, is what supplies the manager; new records start with
                // NeedRefreshFlag and IsFirstLoad set to true.
                result = new ManualRegCacheData
                {
                    CacheManager = new CacheManager(),
                };
                DetailCacheData[group] = result;
            }
            else
            {
                result = DetailCacheData[group];
            }

            // Runs for both new and existing records, so every lookup refreshes the cache
            // duration.
            UpdateCacheDuration(result.CacheManager);
            return result;
        }

        public void UpdateRefreshFlag(object obj = null)
        {
        }

        public class ManualRegCacheData
        {
            public CacheManager CacheManager { get; set; }

            public bool NeedRefreshFlag { get; set; }

            public bool IsFirstLoad { get; set; }

            public ManualRegCacheData()
            {
                Reset();
            }

            /// <summary>
            /// This clears the manager, and GetDetailCacheData only creates managers for missing
            /// groups, so a record reused after Reset needs a new CacheManager assigned.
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
