namespace VELSANIA.Core.ResourcesData.Model
{
    /// <summary>What a key is: its name for the user, whether it must be filled in and the name of
    /// its data type (see KeyValueDataHelper.GetKeyValueDataType).</summary>
    public interface IKeyInfo
    {
        string DisplayName { get; }

        bool Required { get; }

        string ValueType { get; }
    }

    /// <summary>
    /// One value of a key on an object. Value is the stored text (numbers with '.', dates in the
    /// web-access format, booleans "True"/"False", the chosen item's id for enums and objects);
    /// Display is its text for the user. Min and Max bound it in the same text form (for strings,
    /// Max is the length). ReadOnlyFlag 1 means the value cannot be edited.
    /// </summary>
    public interface IObjKeyValue
    {
        string Value { get; set; }

        string Display { get; set; }

        KeyValueStatus Status { get; }

        string Min { get; }

        string Max { get; }

        int ReadOnlyFlag { get; }

        /// <summary>For objects the kind of object to choose from; for enums the items, as
        /// "value=caption" pairs separated by ';'.</summary>
        string TypeDescriptor { get; }

        int Precision { get; }

        string UnitSymbol { get; }

        /// <summary>"Left" puts the unit before the number; anything else after it.</summary>
        string UnitAlignment { get; }
    }
}
