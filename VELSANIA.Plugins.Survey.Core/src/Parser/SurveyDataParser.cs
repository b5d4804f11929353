/*
 * Picks the survey key-value parser that matches the major version of the server's location
 * key-value plugin, and declares the three parse operations the versioned parsers override. The
 * base bodies throw NotImplementedException, so callers go through Instance to get a subclass that
 * overrides them.
 */
namespace VELSANIA.Plugins.Survey.Core.Parser
{
    using System.Collections.Generic;
    using VELSANIA.Core;
    using VELSANIA.Core.DataProvider.Net;
    using VELSANIA.Core.Plugins;
    using VELSANIA.Core.ResourcesData.Parser.V2;
    using VELSANIA.Core.VersionManager;
    using VELSANIA.Plugins.Common.KeyValues.Core.Model;
    using VELSANIA.Plugins.Survey.Core.Model;
    using Newtonsoft.Json.Linq;

    public abstract class SurveyDataParser : BaseDataParser
    {
        /// <summary>
        /// A new parser is built on every read, so each access asks the version manager again;
        /// major 1 gives V1, major 2 gives V2, and any other major, for example 3, throws
        /// NotSupportedException.
        /// </summary>
        public static SurveyDataParser Instance
        {
            get
            {
                VersionHolder locationKVVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.LOCATION_KV);
                switch (locationKVVersion.Major)
                {
                    case 1:
                        return new SurveyDataParserV1();
                    case 2:
                        return new SurveyDataParserV2();
                    default:
                        throw new System.NotSupportedException(string.Format("Unsupported version: {0}", locationKVVersion));
                }
            }
        }

        public virtual List<SurveySummaryKeyValuesCacheTable> ParseSummaryKeyValues(WaHttpResponse response)
        {
            throw new System.NotImplementedException();
        }

        public virtual List<SurveyDetailKeyValuesCacheTable> ParseDetailKeyValues(WaHttpResponse response)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// SurveyDataParserV1 does not override this, so on a major-1 server this base body runs
        /// and throws.
        /// </summary>
        public virtual List<DashboardKeyValuesCacheTable> ParseDashboardKeyValues(WaHttpResponse response)
        {
            throw new System.NotImplementedException();
        }
    }
}
