/*
 * Resolves key-info ids to their cached names, requests key values for those names, and stores the
 * response in one of two local cache tables. The constructor fixes the ids and the read-only flag.
 * APICall builds and sends the request. ParseResult then writes Result.Value into the read-only
 * table or the editable table, depending on that flag.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Parser;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Core;

namespace VELSANIA.Plugins.ManualReg.Core.Controller
{
    public class GetKeyvaluesCommand : APICommand, IRequestRespond
    {
        #region Attributes
        /// <summary>
        /// Ids looked up in KeyInfosCacheTable; APICall enumerates this array, so it must not be
        /// null.
        /// </summary>
        string[] mKeyInfosKeys;
        /// <summary>
        /// Selects which cache table ParseResult clears and refills.
        /// </summary>
        private bool mIsReadOnly;
        #endregion

        public GetKeyvaluesCommand(string[] keyInfosKeys, bool isReadOnly)
        {
            mKeyInfosKeys = keyInfosKeys;
            mIsReadOnly = isReadOnly;
            APIName = "GetKeyvalues";
        }

        #region CoreApi
        protected override object APICall()
        {
            var keyInfosCache = new List<KeyInfosCacheTable>();

            // Find returns null for an unknown key (such as a removed, blanked slot); that key is skipped.
            foreach (var keyInfoKey in mKeyInfosKeys)
            {
                var keyInfoCache = CoreManager.Instance.ServerDb.DbAccess.Find<KeyInfosCacheTable>(k => k.Id == keyInfoKey);
                if (keyInfoCache != null)
                    keyInfosCache.Add(keyInfoCache);
            }

            var sb = new StringBuilder();
            foreach (var item in keyInfosCache)
            {
                if (sb.Length != 0)
                    sb.Append(' ');
                sb.Append(item.Name);
            }

            // Names are joined with spaces and then split again, so a name that contains spaces
            // becomes separate names, and duplicates drop out: "A", "B C", "A" gives A, B, C. When
            // no names are found, the split yields one empty name.
            var keyNames = sb.ToString().Split(' ').Distinct().ToArray();
            return LocationsKvEntity.Instance.GetKeyvalues(null, keyNames, null, this, HandleOnCompleted);
        }
        #endregion

        #region ParseResult
        protected override void ParseResult()
        {
            if (mIsReadOnly)
            {
                var keyValues = ManualRegDataParser.Instance.ParseReadOnly(Result.Value);
                // Clearing the table first leaves only the latest response in it.
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<ManualRegReadOnlyKVCacheTable>();
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(keyValues, true);
            }
            else
            {
                var keyValues = ManualRegDataParser.Instance.ParseKeyValues(Result.Value);
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<ManualRegKeyValuesCacheTable>();
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(keyValues, true);
            }
        }
        #endregion
    }
}
