/*
 * Chooses how layer key values from the server are parsed, based on the major version of the
 * server's location key-value plugin, and defines the parse method each version implements.
 */
using System;
using System.Collections.Generic;
using Common.Plugins;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Plugins.Layer.Core.Model;
using DAL=VELSANIA.Core.CoreManager;

namespace VELSANIA.Plugins.Layer.Core.Parser
{
    public abstract class LayerDataParser : VELSANIA.Core.BaseDataParser
    {
        /// <summary>
        /// Each read builds a new parser: major 1 gives the V1 parser, major 2 the V2 parser, and
        /// any other major, for example 3, throws NotSupportedException.
        /// </summary>
        public static LayerDataParser Instance
        {
            get
            {
                var version = DAL.Instance.VersionManager.GetServerPluginVersion(VELSANIA.Core.Plugins.ServerPluginList.LOCATION_KV);
                switch (version.Major)
                {
                    case 1:
                        {
                            return new LayerDataParserV1();
                        }
                    case 2:
                        {
                            return new LayerDataParserV2();
                        }
                    default:
                        {
                            throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
                        }
                }
            }
        }

        public LayerDataParser():base()
        {
        }

        public abstract List<LayerKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response);

    }
}
