using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Parser;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    /// <summary>
    /// Requests the values of the keys chosen in a local key table and replaces a cache table with
    /// the reply.
    /// </summary>
    public abstract class GetSurveyKeyValuesCommand<TCache> : APICommand, IRequestRespond
    {
        private readonly string mLocalKeyInfosTable;
        private readonly Func<WaHttpResponse, List<TCache>> mParse;

        protected GetSurveyKeyValuesCommand(string localKeyInfosTable, Func<WaHttpResponse, List<TCache>> parse)
        {
            APIName = "GetKeyvalues";
            mLocalKeyInfosTable = localKeyInfosTable;
            mParse = parse;
        }

        protected override object APICall()
        {
            // Names may hold several space-separated server keys; each is sent once.
            var localKeyInfoList = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(mLocalKeyInfosTable);
            var keys = string.Join(" ", localKeyInfoList.Select(k => k.Name)).Split(' ').Distinct().ToArray();

            return LocationsKvEntity.Instance.GetKeyvalues(null, keys, null, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // Parsed before the cache is cleared, so a parse failure keeps the older values.
            var data = mParse(Result.Value);

            CoreManager.Instance.ServerDb.DbAccess.ClearTable<TCache>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(data, true);
        }
    }

    /// <summary>The values of the keys chosen for the survey detail, into the detail cache.</summary>
    public class GetSurveyDetailKeyValuesCommand : GetSurveyKeyValuesCommand<SurveyDetailKeyValuesCacheTable>
    {
        public GetSurveyDetailKeyValuesCommand()
            : base(typeof(SurveyDetailLocalKeyInfosTable).Name, r => SurveyDataParser.Instance.ParseDetailKeyValues(r))
        {
        }
    }

    /// <summary>The values of the keys chosen for the survey summary, into the summary cache.</summary>
    public class GetSurveySummaryKeyValuesCommand : GetSurveyKeyValuesCommand<SurveySummaryKeyValuesCacheTable>
    {
        public GetSurveySummaryKeyValuesCommand()
            : base(typeof(SurveySummaryLocalKeyInfosTable).Name, r => SurveyDataParser.Instance.ParseSummaryKeyValues(r))
        {
        }
    }
}
