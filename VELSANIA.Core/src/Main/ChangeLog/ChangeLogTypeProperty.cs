namespace VELSANIA.Core.Main.ChangeLog
{
    /// <summary>The change type of a change record (Obj), with its label in Metadata.</summary>
    public class ChangeLogTypeProperty
    {
        public ChangeLogPropertyMetadata Metadata { get; } = new ChangeLogPropertyMetadata("Type");

        public MasterChangesTable Obj { get; set; }

        public string GetDisplay()
        {
            return Obj?.ChangeType ?? string.Empty;
        }
    }

    /// <summary>How a change record's property is shown.</summary>
    public class ChangeLogPropertyMetadata
    {
        public ChangeLogPropertyMetadata(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }
    }
}
