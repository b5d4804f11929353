/*
 * Builds the list of key infos a user can choose from. It reads the cached key infos and the
 * locally chosen ids from the server database. The file also defines the event args and the
 * controller interface whose events carry these lists to the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Controller
{
    /// <summary>The key infos a user can choose from, with the chosen ones selected.</summary>
    public class KeyInfoData
    {
        public List<KeyInfoItem> AllKeyInfos { get; private set; }

        /// <summary>
        /// The cached key infos of the value types (and category, when given), without the
        /// advanced ones at the Basic level; those named in localKeyInfosTable are selected.
        /// </summary>
        public static KeyInfoData ParseFromDb(string localKeyInfosTable, KeyInfoLevel level, string[] valueTypes, string category = null)
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            // With no local table nothing is selected. Otherwise the ids returned by the view's
            // query over that table mark the items as selected.
            var selected = localKeyInfosTable == null ? new List<string>()
                : db.Query<LocalKeyInfosView>(new LocalKeyInfosView().GetQuery(localKeyInfosTable)).Select(k => k.Id).ToList();
            // Each filter is skipped when its argument allows it: null valueTypes or a null
            // category keeps every key, and only the Basic level drops advanced keys. For example,
            // with Basic and {"Actual"}, a plain Actual key stays, while an advanced Actual key or
            // a None key is dropped.
            var keyInfos = db.GetAllItems<KeyInfosCacheTable>()
                .Where(k => valueTypes == null || valueTypes.Contains(k.KeyValueType))
                .Where(k => category == null || k.Category == category)
                .Where(k => level != KeyInfoLevel.Basic || !k.Advanced)
                .OrderBy(k => k.DisplayCategory).ThenBy(k => k.DisplayGroup).ThenBy(k => k.DisplayName);
            return new KeyInfoData
            {
                AllKeyInfos = keyInfos.Select(k => new KeyInfoItem
                {
                    Id = k.Id,
                    Name = k.Name,
                    Category = k.Category,
                    DisplayName = k.DisplayName,
                    DisplayGroup = k.DisplayGroup,
                    DisplayCategory = k.DisplayCategory,
                    KeyValueType = k.KeyValueType,
                    Advanced = k.Advanced,
                    IsSelected = selected.Contains(k.Id)
                }).ToList()
            };
        }
    }

    public class KeyInfoEventArgs : BaseEventArgs
    {
        public KeyInfoEventArgs(object userState) : base(userState)
        {
        }

        public KeyInfoData KeyInfoData { get; set; }
    }

    public class LocalKeyInfoEventArgs : BaseEventArgs
    {
        public LocalKeyInfoEventArgs(object userState) : base(userState)
        {
        }

        public List<KeyInfoItem> KeyInfos { get; set; }
    }

    /// <summary>Chooses the keys that a key-value table shows.</summary>
    public interface IKeyInfoController
    {
        event Action<object, KeyInfoEventArgs> OnKeyInfo;

        event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;

        void GetAllKeyInfo(KeyInfoLevel level, string[] valueTypes);

        void GetLocalKeyInfo();

        int AddLocalKeyInfo(string key);

        void RemoveLocalKeyInfo(string key);

        void RemoveAllLocalKeyInfo();
    }
}
