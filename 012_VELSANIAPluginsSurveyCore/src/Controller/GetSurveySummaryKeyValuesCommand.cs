using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Parser;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    /// <summary>
    /// Requests the values of the keys chosen for the survey summary and replaces the summary cache
    /// with the reply.
    /// </summary>
    public class GetSurveySummaryKeyValuesCommand : APICommand, IRequestRespond
    {
        public GetSurveySummaryKeyValuesCommand()
        {
            APIName = "GetKeyvalues";
        }

        protected override object APICall()
        {
            // Names may hold several space-separated server keys; each is sent once.
            var localKeyInfoList = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(SurveySummaryLocalKeyInfosTable).Name);
            var keys = string.Join(" ", localKeyInfoList.Select(k => k.Name)).Split(' ').Distinct().ToArray();

            return LocationsKvEntity.Instance.GetKeyvalues(null, keys, null, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            // Parsed before the cache is cleared, so a parse failure keeps the older values.
            var data = SurveyDataParser.Instance.ParseSummaryKeyValues(Result.Value);

            CoreManager.Instance.ServerDb.DbAccess.ClearTable<SurveySummaryKeyValuesCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(data, true);
        }
    }
}
