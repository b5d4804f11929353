namespace VELSANIA.UI.RichObject.Detail
{
    /// <summary>The row kinds of a detail list (the adapter's view types).</summary>
    public enum ERichedObjectDetailViewType
    {
        Header,
        String,
        Boolean,
        RichedObject,
        Numeric,
        Date,
        Datetime,
        Time,
        Enum,
        ErrorType
    }
}
