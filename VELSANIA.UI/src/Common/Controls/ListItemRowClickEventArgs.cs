using System;

namespace VELSANIA.UI.Common.Controls
{
    /// <summary>A row of a sectioned list was clicked: its data and its position in the list.</summary>
    public class ListItemRowClickEventArgs<T> : EventArgs
    {
        public ListItemRowClickEventArgs(T rowData, int position)
        {
            RowData = rowData;
            Position = position;
        }

        public T RowData { get; private set; }

        public int Position { get; private set; }
    }
}
