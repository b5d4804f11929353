using System;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    /// <summary>
    /// Manual reg detail view.
    /// </summary>
    public class ManualRegDetailView : IDbView
    {
        /// <summary>
        /// Gets or sets the location unique identifier.
        /// </summary>
        /// <value>The location unique identifier.</value>
        public string LocationGuid { get; set; }

        /// <summary>
        /// Gets or sets the name of the location.
        /// </summary>
        /// <value>The name of the location.</value>
        public string LocationName { get; set; }

        /// <summary>
        /// Gets or sets the name of the location farm.
        /// </summary>
        /// <value>The name of the location farm.</value>
        public string LocationFarmName { get; set; }

        /// <summary>
        /// Gets or sets the name of the location full.
        /// </summary>
        /// <value>The name of the location full.</value>
        public string LocationFullName { get; set; }

        /// <summary>
        /// Gets or sets the name of the location full parent.
        /// </summary>
        /// <value>The name of the location full parent.</value>
        public string LocationFullParentName { get; set; }

        /// <summary>
        /// Gets or sets the name of the location parent.
        /// </summary>
        /// <value>The name of the location parent.</value>
        public string LocationParentName { get; set; }

        /// <summary>
        /// Gets or sets the type of the location.
        /// </summary>
        /// <value>The type of the location.</value>
        public string LocationType { get; set; }

        /// <summary>
        /// Identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public string Guid { get; set; }

        /// <summary>
        /// Gets or sets the key info.
        /// </summary>
        /// <value>The key info.</value>
        public string KeyInfo { get; set; }

        /// <summary>
        /// Gets or sets the key information category.
        /// </summary>
        /// <value>The key information category.</value>
        public string KeyInfoCategory { get; set; }

        /// <summary>
        /// Gets or sets the name of the key information.
        /// </summary>
        /// <value>The name of the key information.</value>
        public string KeyInfoName { get; set; }

        /// <summary>
        /// Gets or sets the key information display category.
        /// </summary>
        /// <value>The key information display category.</value>
        public string KeyInfoDisplayCategory { get; set; }

        /// <summary>
        /// Gets or sets the key information display group.
        /// </summary>
        /// <value>The key information display group.</value>
        public string KeyInfoDisplayGroup { get; set; }

        /// <summary>
        /// Gets or sets the name of the key information display.
        /// </summary>
        /// <value>The name of the key information display.</value>
        public string KeyInfoDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the type of the key information value.
        /// </summary>
        /// <value>The type of the key information value.</value>
        public string KeyInfoValueType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public string Unit { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        public double Min { get; set; }

        /// <summary>
        /// Gets or sets the max.
        /// </summary>
        /// <value>The max.</value>
        public double Max { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has minimum max.
        /// </summary>
        /// <value><c>true</c> if this instance has minimum max; otherwise, <c>false</c>.</value>
        public bool HasMinMax { get; set; }

        /// <summary>
        /// Gets or sets the precision.
        /// </summary>
        /// <value>The precision.</value>
        public int Precision { get; set; }

        /// <summary>
        /// Gets or sets the unit identifier.
        /// </summary>
        /// <value>The unit identifier.</value>
        public string UnitId { get; set; }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <returns>The query.</returns>
        /// <param name="args">Arguments.</param>
        public string GetQuery(params object[] args)
        {
            // Only key values with registrations are listed; the inner joins drop locations
            // without a cached parent or key info. A null value shows "---" and an empty unit.
            var query = @"SELECT l.Guid AS LocationGuid, l.DisplayName AS LocationName, l.FarmName AS LocationFarmName, l.FullName AS LocationFullName,
                     lParent.DisplayName AS LocationParentName, lParent.FullName AS LocationFullParentName, l.Type AS LocationType,
                     kv.Guid AS Guid, ki.Id as KeyInfo, ki.Category AS KeyInfoCategory, ki.Name AS KeyInfoName, ki.DisplayCategory AS KeyInfoDisplayCategory,
                     ki.DisplayGroup AS KeyInfoDisplayGroup, ki.DisplayName AS KeyInfoDisplayName,
                     ki.KeyValueType AS KeyInfoValueType, IFNULL(kv.Value, '---') AS Value, CASE WHEN kv.Value IS NULL THEN '' ELSE kv.Unit END AS Unit,
                     kv.Description, ki.ReadOnly, kv.Min, kv.Max, kv.HasMinMax, kv.Precision, kv.UnitId
                     FROM LocationsCacheTable l
                     INNER JOIN LocationsCacheTable lParent ON l.Parent = lParent.Guid
                     INNER JOIN ManualRegKeyValuesCacheTable kv ON l.Guid = kv.LocationGuid
                     INNER JOIN KeyInfosCacheTable ki ON ki.Id = kv.KeyInfo
                     WHERE kv.HasRegistrations
                     ORDER BY l.Id asc";
            return query;
        }
    }
}
