namespace VELSANIA.UI.RichObject
{
    /// <summary>A group of detail rows that may be edited.</summary>
    public interface IEditablePageAdapter
    {
        /// <summary>False makes every row of the group read-only.</summary>
        bool CanEdit { get; }

        /// <summary>Whether required rows show the filled-in / not-yet-filled-in marker.</summary>
        bool ShowIsRequiredIndicator { get; }
    }
}
