using System.Collections.Generic;
using System;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    /// <summary>
    /// Manual reg key values cache table.
    /// </summary>
    public class ManualRegKeyValuesCacheTable : IDbTable, IKeyValues, IRegistrationKv, IUpgradableTable
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        public string Guid { get; set; }

        /// <summary>
        /// Gets or sets the location unique identifier.
        /// </summary>
        /// <value>The location unique identifier.</value>
        public string LocationGuid { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string KeyInfo { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>The time stamp.</value>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public string Unit { get; set; }

        /// <summary>
        /// The unit direction of this unit identifier
        /// </summary>
        /// <value>The unit direction.</value>
        public string UnitDirection { get; set; }

        /// <summary>
        /// Gets or sets the unit identifier.
        /// </summary>
        /// <value>The unit identifier.</value>
        public string UnitId { get; set; }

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
        /// Gets or sets a value indicating whether this instance has registrations.
        /// </summary>
        /// <value><c>true</c> if this instance has registrations; otherwise, <c>false</c>.</value>
        public bool HasRegistrations { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.Model.ManualRegKeyValuesCacheTable"/> class.
        /// </summary>
        public ManualRegKeyValuesCacheTable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.Model.ManualRegKeyValuesCacheTable"/> class.
        /// </summary>
        /// <param name="locationGuid">Location unique identifier.</param>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        /// <param name="id">Identifier.</param>
        public ManualRegKeyValuesCacheTable(string locationGuid, string key, string value, int? id = null)
        {
            Id = id;
            LocationGuid = locationGuid;
            KeyInfo = key;
            Value = value;
        }

        /// <summary>
        /// Gets the table version, used for migration/upgrade
        /// </summary>
        /// <returns>The table version.</returns>
        public int GetTableVersion()
        {
            // Raise this when the columns change so the upgrade scripts and old-name list take
            // effect.
            return 1;
        }

        /// <summary>
        /// Gets the pre upgrade script.
        /// </summary>
        /// <returns>The pre upgrade script.</returns>
        /// <param name="oldVer">Old ver.</param>
        /// <param name="newVer">New ver.</param>
        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        /// <summary>
        /// Gets the post upgrade script.
        /// </summary>
        /// <returns>The post upgrade script.</returns>
        /// <param name="oldVer">Old ver.</param>
        /// <param name="newVer">New ver.</param>
        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        /// <summary>
        /// The old table name, can contain version number but table name should not contain version number
        /// </summary>
        /// <returns>The old table name.</returns>
        /// <param name="oldVer">Old ver.</param>
        public string GetOldTableName(int oldVer = -1)
        {
            // The name ignores the version, so every version maps to the class name.
            return GetType().Name;
        }

        /// <summary>
        /// The old table names, this should list down all possible table names for upgrading
        /// </summary>
        /// <returns>The old table names.</returns>
        public List<string> GetOldTableNames()
        {
            var oldTableNames = new List<string>();

            // Walks versions from current down to 1, skipping duplicates; with version 1 the
            // result is just the class name.
            for (int i = GetTableVersion(); i > 0; i--)
            {
                var tableName = GetOldTableName(i);
                if (!oldTableNames.Contains(tableName))
                {
                    oldTableNames.Add(tableName);
                }
            }

            return oldTableNames;
        }
    }
}
