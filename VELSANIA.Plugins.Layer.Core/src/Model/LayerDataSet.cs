using System.Collections.Generic;
using System.Linq;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Model
{
    /// <summary>
    /// Keeps all rows and a position map so that a list position can reach only visible rows.
    /// </summary>
    public class LayerDataSet : IUIKeyValuesDataSet
    {

        #region Constructor/Destructor
        public LayerDataSet()
        {
            // The map must exist before the Rows setter runs, because the setter rebuilds it.
            VisibleRowIndex = new Dictionary<int, int>();
            Rows = new List<IKeyValuesRowData>();
            Columns = new List<IKeyValuesColumnData>();
        }
        #endregion Constructor/Destructor

        #region Properties

        private IEnumerable<IKeyValuesRowData> mRows;
        /// <summary>
        /// Gets or sets the rows in the dataset.
        /// </summary>
        /// <value>The rows in the dataset.</value>
        public IEnumerable<IKeyValuesRowData> Rows
        {
            get 
            {
                return mRows;
            }
            // Setting Rows rebuilds the visible index. Changing the Visible flag on existing rows
            // needs an explicit AdjustIndexUponVisibility call.
            set
            {
                mRows = value;
                this.AdjustIndexUponVisibility();
            }
        }

        public IEnumerable<IKeyValuesRowData> VisibleRows
        {
            get
            {
                // Throws if Rows was set to null.
                return this.mRows.Where<IKeyValuesRowData>((r) => { return r.Visible; });
            }
        }
        
        /// <summary>
        /// Gets or sets the columns in the dataset.
        /// </summary>
        /// <value>The columns in the dataset.</value>
        public IEnumerable<IKeyValuesColumnData> Columns { get; set; }

        #endregion Properties

        #region IUIKeyValuesDataSet

        private IDictionary<int, int> VisibleRowIndex { get; set; }

        /// <summary>
        /// Gets the number of rows in the dataset. 
        /// </summary>
        /// <value>The number of rows in the dataset.</value>
        public int RowCount
        {
            // Counts visible rows only, as of the last index rebuild.
            get { return VisibleRowIndex.Count; }
        }

        /// <summary>
        /// Maps a visible position to its index among all rows; an out-of-range position throws
        /// KeyNotFoundException.
        /// </summary>
        public IKeyValuesRowData VisibleRow(int position)
        {
            return this.Rows.ElementAt<IKeyValuesRowData>(this.VisibleRowIndex[position]);
        }


        /// <summary>
        /// For example, visibility [true, false, true] gives the map {0→0, 1→2}.
        /// </summary>
        public void AdjustIndexUponVisibility()
        {
            VisibleRowIndex.Clear();
            int j = 0, i = 0;
            foreach(var r in mRows)
            {
                if(r.Visible)
                {
                    VisibleRowIndex.Add(j, i);
                    j++;
                }
                i++;
            }

        }
 
        #endregion IUIKeyValuesDataSet
    }
}
