/*
 * Maps each manual-registration slot to a key info id, using the integer value of CurrentKeyValue
 * as the slot and a row's position in ManualRegLocalKeyInfosTable as its slot number.
 * GetKeyInfoNames and GetAllKeyInfo match those rows against the key info catalogue read from the
 * database. AddLocalKeyInfo writes a key into the current slot, while the remove methods blank
 * matching rows or clear the table. GetAllKeyInfo works on the request thread and raises OnKeyInfo
 * on the respond thread, so callers receive its result only through that event.
 */
using System;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegKeyValue
{
    public class ManualRegKeyValueEditorController : IKeyInfoController, IRequestRespond
    {
        public KeyValueSelection CurrentKeyValue { get; set; }

        public string[] GetKeyInfoNames()
        {
            // Only the "None" and "Actual" value types are read, at the Auto level.
            var data = KeyInfoData.ParseFromDb(typeof(ManualRegLocalKeyInfosTable).Name, KeyInfoLevel.Auto, new string[] { "None", "Actual" });
            var localManualRegKeys = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ManualRegLocalKeyInfosTable>();

            // A left outer join, so every stored row yields one entry, ordered by row Id. An entry
            // is null when the row's key matches no key info. For example, rows keyed "A" and ""
            // give [A's DisplayName, null], so array indexes follow slot positions.
            return (from r in localManualRegKeys
                    join k in data.AllKeyInfos
                    on r.Key equals k.Id into joined
                    from j in joined.DefaultIfEmpty()
                    select new { r, j }).OrderBy(d => d.r.Id).Select(d => d.j?.DisplayName).ToArray();
        }

        public event Action<object, KeyInfoEventArgs> OnKeyInfo;
        public event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;

        public void GetAllKeyInfo(KeyInfoLevel level, string[] valueTypes)
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var args = new KeyInfoEventArgs(this);
                var data = KeyInfoData.ParseFromDb(null, level, valueTypes);
                
                var localManualRegKeys = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ManualRegLocalKeyInfosTable>();
                try
                {
                    // The slot number is used as a row index. If no row exists there, ElementAt
                    // throws and the catch leaves nothing selected, but the data is still sent.
                    var keyInfo = localManualRegKeys.ElementAt((int)CurrentKeyValue);
                    var item = data.AllKeyInfos.FirstOrDefault(d => d.Id == keyInfo.Key);
                    if (item != null)
                    {
                        item.IsSelected = true;
                    }
                }
                catch (Exception)
                {
                    //ignore
                }

                args.KeyInfoData = data;
                this.BeginInvokeOnRespondThread(() =>
                {
                    OnKeyInfo?.Invoke(this, args);
                });
            });
        }

        public void GetLocalKeyInfo()
        {
            // This controller offers no local key list, so any call throws.
            throw new NotSupportedException();
        }

        public int AddLocalKeyInfo(string key)
        {
            var localManualRegKeys = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ManualRegLocalKeyInfosTable>();
            try
            {
                // Same positional lookup as GetAllKeyInfo. A slot past the last stored row throws,
                // so the catch inserts a new row instead of updating one, after blank rows for
                // the slots before it, so that the row lands at its slot's position.
                var localKeyInfo = localManualRegKeys.ElementAt((int)CurrentKeyValue);
                localKeyInfo.Key = key;
                return CoreManager.Instance.ServerDb.DbAccess.Update(localKeyInfo);
            }
            catch(ArgumentOutOfRangeException)
            {
                // Example: with 2 stored rows and slot 4, blank rows are inserted for slots 2 and
                // 3, then the key row for slot 4.
                for (var i = localManualRegKeys.Count; i < (int)CurrentKeyValue; i++)
                    CoreManager.Instance.ServerDb.DbAccess.Insert(new ManualRegLocalKeyInfosTable(string.Empty));
                var model = new ManualRegLocalKeyInfosTable(key);
                return CoreManager.Instance.ServerDb.DbAccess.Insert(model);
            }
        }

        public void RemoveLocalKeyInfo(string key)
        {
            var condition = new WhereCondition();
            condition.AddWhere(MembersOf<ManualRegLocalKeyInfosTable>.GetName(x => x.Key), WhereCondition.TypeExpression.Equal, key);
            // Matching rows are kept with an empty Key rather than deleted, so later slots keep
            // their positions. Every row holding the key is blanked.
            CoreManager.Instance.ServerDb.DbAccess.UpdateColumns<ManualRegLocalKeyInfosTable>(MembersOf<ManualRegLocalKeyInfosTable>.GetName(x => x.Key), "", condition);
        }

        public void RemoveAllLocalKeyInfo()
        {
            // Deletes every row, so all slots become empty and the next AddLocalKeyInfo inserts
            // from position 0.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<ManualRegLocalKeyInfosTable>();
        }
    }
}
