/*
 * Builds the read-only view: every local key info is paired with every cached location. Its value
 * comes from the read-only cache, or shows as '---' when absent, and rows are ordered by local
 * key-info Id. Name is null when KeyInfosCacheTable lacks the key.
 */
using System;

using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    public class ManualRegReadOnlyView : IDbView
    {
        public string LocationGuid { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string GetQuery(params object[] args)
        {
            string query = @"SELECT lc.Guid AS LocationGuid, ki.DisplayName AS Name, IFNULL(kv.Value, '---') AS Value
                     FROM ManualRegLocalKeyInfosTable mki
					 CROSS JOIN LocationsCacheTable lc
                     LEFT JOIN ManualRegReadOnlyKVCacheTable kv ON kv.KeyInfo = mki.Key AND kv.LocationGuid = lc.Guid
                     LEFT JOIN KeyInfosCacheTable ki ON ki.Id = mki.Key
                     ORDER BY mki.Id asc";

            return query;
        }
    }
}
