using System;
using System.Collections.Generic;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>A key value of a location as the server sends it.</summary>
    public interface IKeyValues
    {
        string Guid { get; set; }
        string LocationGuid { get; set; }
        string KeyInfo { get; set; }
        string Value { get; set; }
        DateTime TimeStamp { get; set; }
        string Description { get; set; }
        string Icon { get; set; }
        string Color { get; set; }
        string Unit { get; set; }
        string UnitDirection { get; set; }
        string UnitId { get; set; }
        double Min { get; set; }
        double Max { get; set; }
        bool HasMinMax { get; set; }
        int Precision { get; set; }
    }

    /// <summary>A row of a key-value table: a location and its cells by key.</summary>
    public interface IKeyValuesRowData
    {
        string LocationId { get; set; }
        string LocationType { get; set; }
        bool Visible { get; set; }
        IDictionary<string, IKeyValuesCellData> Cells { get; set; }
        IKeyValuesRowData Clone();
    }

    /// <summary>A cell of a key-value table.</summary>
    public interface IKeyValuesCellData
    {
    }

    public interface IKeyValuesColumnData
    {
    }

    public interface IKeyValuesHyperLinkData
    {
    }

    /// <summary>A key chosen by the user for a table; Key is the key info id.</summary>
    public interface ILocalKeyInfos
    {
        int? Id { get; set; }
        string Key { get; set; }
    }
}
