namespace VELSANIA.Core.ResourcesData.Model
{
    /// <summary>The data type of a key value; it picks the row and the input dialog.</summary>
    public enum ValueDataType
    {
        String,
        Boolean,
        Numeric,
        Date,
        DateTime,
        Time,
        Enum,
        RichedObject
    }

    /// <summary>Where a key value stands against the server.</summary>
    public enum KeyValueStatus
    {
        Unmodified,
        Offline,
        Failed
    }
}
