namespace VELSANIA.Core.Main.ChangeLog
{
    /// <summary>One change made to the farm's master data, as the change log lists it.</summary>
    public class MasterChangesTable
    {
        /// <summary>What was done, e.g. "Added", "Modified", "Deleted".</summary>
        public string ChangeType { get; set; }
    }
}
