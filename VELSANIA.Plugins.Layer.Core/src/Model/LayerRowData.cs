using System;
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Model
{
    /// <summary>
    /// A single location row, with its cells keyed by string. It is visible by default.
    /// </summary>
    public class LayerRowData : IKeyValuesRowData
    {
        public LayerRowData()
        {
            Visible = true;
            Cells = new Dictionary<string, IKeyValuesCellData>();
        }

        /// <summary>
        /// Gets or sets the origin of the row.
        /// </summary>
        /// <value>The origin of the row.</value>
        public string Origin { get; set; }


        #region Location Object Information
        /// <summary>
        /// Gets or sets the id of the location.
        /// </summary>
        /// <value>The id of the location.</value>
        public string LocationId { get; set; }

        /// <summary>
        /// Gets or sets the location name.
        /// </summary>
        /// <value>The name of the location.</value>
        public string LocationName { get; set; }

        /// <summary>
        /// Gets or sets the name of the location farm.
        /// </summary>
        /// <value>The name of the location farm.</value>
        public string LocationFarmName { get; set; }

        /// <summary>
        /// Gets or sets the full name of the location.
        /// </summary>
        /// <value>The full name of the location.</value>
        public string LocationFullName { get; set; }

        /// <summary>
        /// Gets or sets the full name of the location parent.
        /// </summary>
        /// <value>The full name of the location parent.</value>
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
        /// Gets or sets the location icon.
        /// </summary>
        /// <value>The location icon.</value>
        public string LocationIcon { get; set; }

        /// <summary>
        /// Gets or sets the Location Alarm icon.
        /// </summary>
        /// <value>The location Alarm icon.</value>
        public string LocationAlarmIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has alarm.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has alarm; otherwise, <c>false</c>.
        /// </value>
        public bool HasAlarm { get; set; }
        #endregion Location Object Information

        /// <summary>
        /// Gets or sets the cells. 
        /// Each Dictionary item in the Cell refers to a data for the cell
        /// </summary>
        /// <value>The cells.</value>
        public IDictionary<string, IKeyValuesCellData> Cells { get; set; }

        #region IKeyValuesRowData

        public bool Visible { get; set; }
        /// <summary>
        /// Origin is not copied. Cells is shared by reference, so edits to a clone's cells also
        /// show in the source row.
        /// </summary>
        public IKeyValuesRowData Clone()
        {
            var clone = new LayerRowData()
            {
                LocationId = this.LocationId,
                LocationName = this.LocationName,
                LocationFarmName = this.LocationFarmName,
                LocationFullName = this.LocationFullName,
                LocationFullParentName = this.LocationFullParentName,
                LocationParentName = this.LocationParentName,
                LocationType = this.LocationType,
                LocationIcon = this.LocationIcon,
                LocationAlarmIcon = this.LocationAlarmIcon,
                HasAlarm = this.HasAlarm,
                Cells = this.Cells,
                Visible = this.Visible,
            };

            return clone;
        }

        #endregion IKeyValuesRowData
    }
}
