using System;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Model
{
    /// <summary>
    /// Named link attached to a cell.
    /// </summary>
    public class LayerHyperLinkData : IKeyValuesHyperLinkData
    {

        #region IKeyValuesHyperLinkData
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public string Uri { get; set; }
        #endregion IKeyValuesHyperLinkData
    }
}
