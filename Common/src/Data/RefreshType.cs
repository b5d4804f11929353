namespace Common.Data
{
    /// <summary>How a command's data is refreshed.</summary>
    public enum RefreshType
    {
        Normal,
        Automatically,
        Save,
        AllDaysTruncatedDays
    }
}
