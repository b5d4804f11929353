using System;
using System.Linq;
using System.Collections.Generic;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.ManualReg.Core.Model
{
    /// <summary>
    /// Manual reg data set.
    /// </summary>
    public class ManualRegDataSet : IUIKeyValuesDataSet
    {
        /// <summary>
        /// Backing field, so that setting Rows rebuilds the visible index.
        /// </summary>
        private IEnumerable<IKeyValuesRowData> mRows;

        /// <summary>
        /// Gets or sets the rows, can be ListHeaders or NormalRows
        /// </summary>
        /// <value>The rows.</value>
        public IEnumerable<IKeyValuesRowData> Rows 
        { 
            get  { return mRows; } 
            // Every assignment rebuilds the visible index; changing a row's Visible flag later
            // needs an explicit AdjustIndexUponVisibility call.
            set  { mRows = value; AdjustIndexUponVisibility(); }
        }

        /// <summary>
        /// Gets the visible rows.
        /// </summary>
        /// <value>The visible rows.</value>
        public IEnumerable<IKeyValuesRowData> VisibleRows
        {
            // Evaluated lazily on every access, so it always reflects the current Visible flags.
            get { return mRows.Where(r => r.Visible); }
        }

        /// <summary>
        /// Gets or sets the columns, can be ListHeaders or NormalColumns
        /// </summary>
        /// <value>The columns.</value>
        public IEnumerable<IKeyValuesColumnData> Columns { get; set; }

        // Only contains visible indexes for the position of Rows
        //  key:    visible index
        //  value:  non-visible index
        private IDictionary<int, int> VisibleRowIndex { get; set; }

        /// <summary>
        /// Gets the count of visible rows.
        /// </summary>
        /// <value>The visible row count.</value>
        public int VisibleRowCount { get { return VisibleRowIndex.Count; } }

        /// <summary>
        /// Gets the visible row at the given position.
        /// </summary>
        /// <returns>The visible row.</returns>
        /// <param name="position">Position.</param>
        public IKeyValuesRowData VisibleRow(int position)
        {
            // Maps a list position to a row via the index; ElementAt walks the sequence, so each
            // call can cost linear time.
            return Rows.ElementAt(VisibleRowIndex[position]);
        }

        /// <summary>
        /// Adjusts to listview index.
        /// </summary>
        public void AdjustIndexUponVisibility()
        {
            // Example: visibility [true, false, true] gives {0→0, 1→2}, so visible position 1
            // shows the third row.
            VisibleRowIndex.Clear();

            int j = 0;
            int i = 0;

            foreach (var row in Rows)
            {
                if (row.Visible)
                {
                    VisibleRowIndex.Add(j, i);
                    j++;
                }
                i++;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.Model.ManualRegDataSet"/> class.
        /// </summary>
        public ManualRegDataSet()
        {
            // The index must exist before Rows is assigned, because the Rows setter uses it
            // immediately.
            VisibleRowIndex = new Dictionary<int, int>();

            Rows = new List<IKeyValuesRowData>();
            Columns = new List<IKeyValuesColumnData>();
        }
    }

    /// <summary>
    /// Manual reg column data.
    /// </summary>
    public class ManualRegColumnData : IKeyValuesColumnData
    {
        /// <summary>
        /// Gets or sets the column order.
        /// </summary>
        /// <value>The column order.</value>
        public int SortOrder { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary> <remarks>
        /// This key is used to store the individual cells in a row
        /// </remarks>
        /// <value>The key.</value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; set; }
    }

    /// <summary>
    /// Manual reg row data.
    /// </summary>
    public class ManualRegRowData : IKeyValuesRowData
    {
        /// <summary>
        /// Gets or sets the origin.
        /// </summary>
        /// <value>The origin.</value>
        public string Origin { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The identifier.</value>
        public string LocationId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string LocationName { get; set; }
        
        /// <summary>
        /// Gets or sets the farm name.
        /// </summary>
        /// <value>The name of the farm.</value>
        public string LocationFarmName { get; set; }

        /// <summary>
        /// Fullname.
        /// </summary>
        /// <value>The full name.</value>
        public string LocationFullName { get; set; }

        /// <summary>
        /// Full parentname.
        /// </summary>
        /// <value>The full parent name.</value>
        public string LocationFullParentName { get; set; }

        /// <summary>
        /// Gets or sets the parent name.
        /// </summary>
        /// <value>The name of the parent.</value>
        public string LocationParentName { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string LocationType { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public string LocationIcon { get; set; }

        /// <summary>
        /// Gets or sets the icon of the location which has the alarm.
        /// </summary>
        /// <value>The icon of the location which has the alarm.</value>
        public string LocationAlarmIcon { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has alarm.
        /// </summary>
        /// <value><c>true</c> if this instance has alarm; otherwise, <c>false</c>.</value>
        public bool HasAlarm { get; set; }

        /// <summary>
        /// Gets or sets the cells.
        /// </summary>
        /// <value>The cells.</value>
        public IDictionary<string, IKeyValuesCellData> Cells { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this row is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.Model.ManualRegRowData"/> class.
        /// </summary>
        public ManualRegRowData()
        {
            // Rows start visible so new rows appear in the visible index.
            Visible = true;
            Cells = new Dictionary<string, IKeyValuesCellData>();
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>The clone.</returns>
        public IKeyValuesRowData Clone()
        {
            // Cells is copied into a new dictionary, so adding, removing or replacing a cell on the
            // clone leaves the original's cells as they are; the cell objects are shared.
            var row = new ManualRegRowData()
            {
                Origin = Origin,
                LocationId = LocationId,
                LocationName = LocationName,
                LocationFarmName = LocationFarmName,
                LocationFullName = LocationFullName,
                LocationFullParentName = LocationFullParentName,
                LocationParentName = LocationParentName,
                LocationType = LocationType,
                LocationIcon = LocationIcon,
                LocationAlarmIcon = LocationAlarmIcon,
                HasAlarm = HasAlarm,
                Cells = new Dictionary<string, IKeyValuesCellData>(Cells),
                Visible = Visible,
            };

            return row;
        }
    }

    /// <summary>
    /// Manual reg cell data.
    /// </summary>
    public class ManualRegCellData : IKeyValuesCellData
    {
        /// <summary>
        /// Gets or sets the index of the key corresponding into the Columns 
        /// this cell we are rendering
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; set; }

        /// <summary>
        /// Unique identifier for this key value
        /// </summary>
        /// <value>The unique identifier.</value>
        public string Guid { get; set; }

        /// <summary>
        /// Key information name.
        /// </summary>
        /// <value>The name of the key information.</value>
        public string KeyInfoName { get; set; }

        /// <summary>
        /// Key information category.
        /// </summary>
        /// <value>The key information category.</value>
        public string KeyInfoCategory { get; set; }

        /// <summary>
        /// Key information display name.
        /// </summary>
        /// <value>The name of the key information display.</value>
        public string KeyInfoDisplayName { get; set; }

        /// <summary>
        /// Key information display group.
        /// </summary>
        /// <value>The key information display group.</value>
        public string KeyInfoDisplayGroup { get; set; }

        /// <summary>
        /// Key information display category.
        /// </summary>
        /// <value>The key information display category.</value>
        public string KeyInfoDisplayCategory { get; set; }

        /// <summary>
        /// Key information value type.
        /// </summary>
        /// <value>The key information value type.</value>
        public string KeyInfoValueType { get; set; }

        /// <summary>
        /// Key info Icon
        /// </summary>
        /// <value>The key information icon.</value>
        public string KeyInfoIcon { get; set; }

        /// <summary>
        /// Key value Icon
        /// </summary>
        /// <value>The key information value type icon.</value>
        public string KeyInfoValueTypeIcon { get; set; }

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
        /// Gets or sets the unit identifier.
        /// </summary>
        /// <value>The unit identifier.</value>
        public string UnitId { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }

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
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the user state.
        /// </summary>
        /// <value>The state of the user.</value>
        public object UserState { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has icon.
        /// </summary>
        /// <value><c>true</c> if this instance has icon; otherwise, <c>false</c>.</value>
        public bool HasIcon
        {
            get { return !string.IsNullOrEmpty(Icon); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has color.
        /// </summary>
        /// <value><c>true</c> if this instance has color; otherwise, <c>false</c>.</value>
        public bool HasColor
        {
            get { return !string.IsNullOrEmpty(Color); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this key value is read only
        /// </summary>
        /// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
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
        /// Gets or sets the hyper links.
        /// </summary>
        /// <value>The hyper links.</value>
        public IList<IKeyValuesHyperLinkData> HyperLinks {get; set;}

        /// <summary>
        /// Gets or sets a value indicating whether this instance has registrations.
        /// </summary>
        /// <value><c>true</c> if this instance has registrations; otherwise, <c>false</c>.</value>
        public bool HasRegistrations { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VELSANIA.Plugins.ManualReg.Core.Model.ManualRegCellData"/> class.
        /// </summary>
        public ManualRegCellData()
        {
            // Cells with no value show "---", matching the placeholder used by the detail query.
            Text = "---";
        }
    }
}
