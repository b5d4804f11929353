using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Layer.Core.Model
{
    /// <summary>
    /// One displayed key value. The text defaults to "---" until a value is set.
    /// </summary>
    public class LayerCellData : IKeyValuesCellData
    {
        #region Constructor/Destructor
        public LayerCellData()
            : base()
        {
            HyperLinks = new List<IKeyValuesHyperLinkData>();
            Text = "---";
        }
        #endregion Constructor/Destructor

        #region Properties
        /// <summary>
        /// Gets or sets the KeyInfo GUID of the KeyInfoCacheTable row for the key information to be displayed 
        /// in the LayerKeyValuesCacheTable.KeyInfo column.
        /// </summary>
        public string Guid { get; set; }
    
        /// <summary>
        /// Gets or sets the name of the key information.
        /// </summary>
        /// <value>The name of the key information.</value>
        public string KeyInfoName { get; set; }

        /// <summary>
        /// Gets or sets the key information category.
        /// </summary>
        /// <value>The key information category.</value>
        public string KeyInfoCategory { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string KeyInfoDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the key information display group.
        /// </summary>
        /// <value>The key information display group.</value>
        public string KeyInfoDisplayGroup { get; set; }

        /// <summary>
        /// Gets or sets the key information Display-Category
        /// </summary>
        /// <value>The key information display category.</value>
        public string KeyInfoDisplayCategory { get; set; }
      
        /// <summary>
        /// Gets or sets the type of the key information value like Numeric, Instance, Boolean, NumericInt or String
        /// </summary>
        /// <value>The type of the key information value.</value>
        public string KeyInfoValueType { get; set; }

        /// <summary>
        /// Icon for the key info itself, as opposed to the value's own Icon.
        /// </summary>
        public string KeyInfoIcon { get; set; }

        public string KeyInfoValueTypeIcon { get; set; }

        #region IKeyValuesCellData

        /// <summary>
        /// Gets or sets the actual value.  Use string for registration retrieval.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        public string Unit { get; set; }

        /// <summary>
        /// Unit id taken from the last path segment; empty when the unit was not found in the units
        /// table.
        /// </summary>
        public string UnitId { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the icon name. The icon should be provided from the 
        /// resource file
        /// </summary>
        /// <value>The icon.</value>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the user state.
        /// </summary>
        /// <value>The user state.</value>
        public object UserState { get; set; }

        public bool ReadOnly { get; set; }
        /// <summary>
        /// Min and Max only hold meaning when HasMinMax is true.
        /// </summary>
        public double Min { get; set; }
        public double Max { get; set; }
        public bool HasMinMax { get; set; }
        /// <summary>
        /// Number of decimals, never negative after parsing; 0 means the value is handled as an
        /// integer.
        /// </summary>
        public int Precision { get; set; }

        #endregion IKeyValuesCellData

        public bool HasIcon
        {
            get
            {
                return !string.IsNullOrEmpty(Icon);
            }
        }

        public bool HasColor
        {
            get
            {
                return !string.IsNullOrEmpty(Color);
            }
        }


        public IList<IKeyValuesHyperLinkData> HyperLinks { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the cell has registrations.
        /// </summary>
        /// <value><c>true</c> if registrations exist for this cell; otherwise, <c>false</c>.</value>
        public bool HasRegistrations { get; set; }

        #endregion Properties
    }
}
