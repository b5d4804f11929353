namespace VELSANIA.UI.Common.Controls
{
    /// <summary>A row of a selection list: captions, the current choice and the choice it started
    /// with, and the item itself in Tag.</summary>
    public class ListItemSelectable<T>
    {
        public string Id { get; set; }

        public string Caption { get; set; }

        public string SubCaption { get; set; }

        public bool IsSelected { get; set; }

        public bool IsPreviousSelected { get; set; }

        public T Tag { get; set; }
    }
}
