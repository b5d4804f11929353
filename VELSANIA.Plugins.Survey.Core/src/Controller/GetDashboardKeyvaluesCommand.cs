/*
 * Builds the key list for a key-values API request and rewrites the dashboard key-value cache from
 * its response. APICall joins the names in the local key-info view with the keys passed to the
 * constructor, skipping repeats, and sends them with HandleOnCompleted as the completion handler.
 * ParseResult parses the response, carries each row's prior value and timestamp over from the
 * cache by guid, then replaces the whole table.
 */
using System.Linq;
using System.Text;

using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Parser;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Core.Helpers;


namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class GetDashboardKeyvaluesCommand : APICommand, IRequestRespond
    {
        string[] mKeyInfosKeys;
        public GetDashboardKeyvaluesCommand(string[] keyInfosKeys)
        {
            mKeyInfosKeys = keyInfosKeys;
            APIName = "GetKeyvalues";
        }

        protected override object APICall()
        {
            string[] selectedKeys = mKeyInfosKeys;

            var localKeyInfoList = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(DashboardLocalKeyInfosTable).Name);
            StringBuilder builderAllKey = new StringBuilder();
            foreach (var keyInfo in localKeyInfoList)
            {
                // Names are joined with single spaces, so a name that contains a space is later
                // split into separate keys.
                if (builderAllKey.Length != 0) { builderAllKey.Append(" "); }
                builderAllKey.Append(keyInfo.Name);
            }

            // Passed keys already among the stored names are skipped; a null array adds none.
            foreach (var keyInfo in selectedKeys ?? new string[0])
            {
                if (!builderAllKey.ToString().Split(' ').Contains(keyInfo))
                {
                    if (builderAllKey.Length != 0) { builderAllKey.Append(" "); }
                    builderAllKey.Append(keyInfo);
                }
            }

            // Distinct also removes repeats among the stored names. For example, stored "A A B"
            // plus passed ["B","C"] yields A, B, C.
            var keysToSend = builderAllKey.ToString().Split(' ').Distinct().ToArray();

            return LocationsKvEntity.Instance.GetKeyvalues(null, keysToSend, null, this, HandleOnCompleted);
        }




        protected override void ParseResult()
        {
            var cacheDashboardKeyValuesData = SurveyDataParser.Instance.ParseDashboardKeyValues(Result.Value);

            // if records with the same guid are found: before updating the db take PreviousValue, PreviousTimeStamp from DB

            foreach (var kv in cacheDashboardKeyValuesData)
            {
                // Loads the full table for each parsed row and matches on Guid. This must finish
                // before the clear below, which would otherwise remove the values being carried
                // over.
                var oldKV = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<DashboardKeyValuesCacheTable>().Where(k => k.Guid == kv.Guid).ToList();
                if (oldKV != null)
                {
                    if (oldKV.Count > 0)
                    {
                        // When several cached rows share the guid, the first one supplies both
                        // previous fields. A guid that is not cached leaves them as parsed.
                        kv.PreviousValue = oldKV.FirstOrDefault().Value;
                        kv.PreviousTimeStamp = oldKV.FirstOrDefault().TimeStamp;
                    }
                }

            }



            //clear all info and save actual

            CoreManager.Instance.ServerDb.DbAccess.ClearTable<DashboardKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(cacheDashboardKeyValuesData, true);

        }


    }
}
