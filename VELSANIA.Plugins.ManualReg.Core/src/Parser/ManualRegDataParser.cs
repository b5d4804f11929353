using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.ManualReg.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Parser
{
    /// <summary>
    /// Manual reg data parser.
    /// </summary>
    public abstract class ManualRegDataParser : BaseDataParser
    {
        /// <summary>
        /// Gets the instance of a data parser.
        /// </summary>
        /// <value>The instance.</value>
        public static ManualRegDataParser Instance
        {
            // A new parser is built on every access, picked by the server plugin's major version.
            get
            {
                var version = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.LOCATION_KV);

                // Only major 2 is handled, the one the plugin's supported server range allows; add
                // a case here when supporting another major version.
                switch (version.Major)
                {
                    case 2:
                        return new ManualRegDataParserV2();
                }

                throw new NotSupportedException(string.Format("Unsupported version: {0}", version));
            }
        }

        #region Public methods
        /// <summary>
        /// Parses the key values.
        /// </summary>
        /// <returns>The key values.</returns>
        /// <param name="response">Response.</param>
        public virtual List<ManualRegKeyValuesCacheTable> ParseKeyValues(WaHttpResponse response)
        {
            // The base throws; each versioned subclass must override both parse methods.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Parses the read only values.
        /// </summary>
        /// <returns>The read only values.</returns>
        /// <param name="response">Response.</param>
        public virtual List<ManualRegReadOnlyKVCacheTable> ParseReadOnly(WaHttpResponse response)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
