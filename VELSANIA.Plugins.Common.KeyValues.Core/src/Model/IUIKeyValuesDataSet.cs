/*
 * Contract pairing a replaceable sequence of row data with a replaceable sequence of column data.
 */
using System.Collections.Generic;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    public interface IUIKeyValuesDataSet
    {
        IEnumerable<IKeyValuesRowData> Rows
        {
            get;
            set;
        }
        IEnumerable<IKeyValuesColumnData> Columns
        {
            get;
            set;
        }
    }
}
