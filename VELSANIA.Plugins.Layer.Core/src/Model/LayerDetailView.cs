/*
 * Describes one row of the layer detail view and builds the SQL that fills it. GetQuery joins each
 * cached location to its parent and to its layer key values, then to key infos in the layer
 * production category. The properties carry the same names as the query's column aliases.
 */
using System;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.DataProvider;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.Helpers;
using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Layer.Core.Model
{
    public class LayerDetailView : IDbView
    {
        #region IDbView
        public string LocationGuid { get; set; }
        public string LocationName { get; set; }
        public string LocationFarmName { get; set; }
        public string LocationFullName { get; set; }
        public string LocationFullParentName { get; set; }
        public string LocationParentName { get; set; }
        public string LocationType { get; set; }
        
        public string Guid { get; set; }
        public string KeyInfo { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public string KeyInfoDisplayCategory { get; set; }
        public string KeyInfoDisplayGroup { get; set; }
        public string KeyInfoDisplayName { get; set; }
        public string KeyInfoValueType { get; set; }
        public string Value { get; set; }
        public string Unit { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
        public string Description { get; set; }
        public bool HasAlarm { get; set; }

        public bool ReadOnly { get; set; }

        public double Min { get; set; }
        public double Max { get; set; }
        public bool HasMinMax { get; set; }
        public int Precision { get; set; }

        public string UnitId { get; set; }

        public bool HasRegistrations { get; set; }
        /// <summary>
        /// Expects args[0] to be a bool saying whether advanced key infos are shown. With no
        /// arguments it returns an empty string, and a non-bool first argument fails the cast.
        /// </summary>
        public string GetQuery(params object[] args)
        {
            if (args.Length < 1)
                return string.Empty;


            // The ? placeholder is left for the caller to bind with the display group. The inner
            // joins drop locations without a parent or without layer values, and the WHERE test on
            // ki columns drops rows whose key info is missing despite the LEFT JOIN. A null value
            // shows as '---' with an empty unit.
            var retStr = @"SELECT l.Guid AS LocationGuid, l.DisplayName AS LocationName, l.FarmName AS LocationFarmName, l.FullName AS LocationFullName,
                     lParent.DisplayName AS LocationParentName, lParent.FullName AS LocationFullParentName, l.Type AS LocationType,
                     kv.Guid AS Guid, ki.Id as KeyInfo, ki.Category AS KeyInfoCategory, ki.Name AS KeyInfoName, ki.DisplayCategory AS KeyInfoDisplayCategory,
                     ki.DisplayGroup AS KeyInfoDisplayGroup, ki.DisplayName AS KeyInfoDisplayName,
                     ki.KeyValueType AS KeyInfoValueType, IFNULL(kv.Value, '---') AS Value, CASE WHEN kv.Value IS NULL THEN '' ELSE kv.Unit END AS Unit,
                     kv.Icon, kv.Color, kv.Description, ki.ReadOnly, kv.Min, kv.Max, kv.HasMinMax, kv.Precision, kv.UnitId, kv.HasRegistrations
                     FROM LocationsCacheTable l
                     INNER JOIN LocationsCacheTable lParent ON l.Parent = lParent.Guid
                     INNER JOIN LayerKeyValuesCacheTable kv ON l.Guid = kv.LocationGuid
                     LEFT JOIN KeyInfosCacheTable ki ON ki.Id = kv.KeyInfo
                     WHERE ki.Category='LayerProdCategory' AND ki.DisplayGroup = ? {0}
                     ORDER BY l.Id asc";

            var showAdvanced = (bool)args[0];

            // When advanced rows are hidden, {0} becomes "AND Advanced = 0"; otherwise it becomes
            // empty and every row of the display group is returned.
            return string.Format(retStr, 
                showAdvanced ? string.Empty : "AND Advanced = 0");
        }

        #endregion IDbView
    }

}
