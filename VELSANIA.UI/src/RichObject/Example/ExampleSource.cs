/*
 * Holds the example's data in memory and shapes it for the detail screen. Each ExampleKeyValue is
 * both the key info and the value of one row. ExampleDetailGroup wraps the static pen list as one
 * headed section and fills in display text once. ExampleHouseController answers the house row's
 * lookup synchronously from a fixed array. Edits from the screen are written into these same
 * objects, so they last as long as the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.RichObject.Detail;

namespace VELSANIA.UI.RichObject.Example
{
    /// <summary>The example's in-memory values: one pen, kept for the app's lifetime.</summary>
    internal static class ExampleSource
    {
        internal const string OriginId = "Example";

        /// <summary>
        /// Values are strings; only the enum and house rows come with display text, and the rest
        /// get theirs when a group is built. The enum row's descriptor uses the value=caption form
        /// that EnumInputDialogFragment parses, so its value 2 starts with Grower checked. The
        /// house row reads Houses[0], which another class's static initializer has set up by then.
        /// </summary>
        internal static readonly List<ExampleKeyValue> Pen = new List<ExampleKeyValue>
        {
            new ExampleKeyValue("Name", "String", "Pen 4") { Max = "20", Required = true },
            new ExampleKeyValue("In use", "Boolean", "True"),
            new ExampleKeyValue("Target weight", "Numeric", "2.35") { Min = "0", Max = "5", Precision = 2, UnitSymbol = "kg" },
            new ExampleKeyValue("Placed on", "Date", "2024-03-01T00:00:00") { Min = "2024-01-01T00:00:00", Max = "2026-12-31T00:00:00" },
            new ExampleKeyValue("Last check", "DateTime", "2024-03-15T08:30:00") { Min = "2024-01-01T00:00:00", Max = "2026-12-31T23:59:00" },
            new ExampleKeyValue("Feed phase", "Enum", "2", "Grower") { TypeDescriptor = "1=Starter;2=Grower;3=Finisher" },
            new ExampleKeyValue("House", "RichedObject", ExampleHouseController.Houses[0].Id, "House A") { TypeDescriptor = ExampleHouseController.TypeDescriptor, Required = true },
            new ExampleKeyValue("Animals", "Numeric", "1250") { ReadOnlyFlag = 1 },
            new ExampleKeyValue("Created", "DateTime", "2024-01-10T12:00:00") { ReadOnlyFlag = 1 }
        };
    }

    /// <summary>A key info and its value on the example pen.</summary>
    internal class ExampleKeyValue : IKeyInfo, IObjKeyValue
    {
        /// <summary>
        /// Display defaults to null, which makes ExampleDetailGroup compute it from the value.
        /// </summary>
        public ExampleKeyValue(string displayName, string valueType, string value, string display = null)
        {
            DisplayName = displayName;
            ValueType = valueType;
            Value = value;
            Display = display;
        }

        public string DisplayName { get; }
        public bool Required { get; set; }
        public string ValueType { get; }
        public string Value { get; set; }
        public string Display { get; set; }
        /// <summary>
        /// Always Unmodified, even after a value has been edited.
        /// </summary>
        public KeyValueStatus Status => KeyValueStatus.Unmodified;
        public string Min { get; set; }
        public string Max { get; set; }
        /// <summary>
        /// Set to 1 only on the Animals and Created rows.
        /// </summary>
        public int ReadOnlyFlag { get; set; }
        public string TypeDescriptor { get; set; }
        public int Precision { get; set; }
        public string UnitSymbol { get; set; }
        public string UnitAlignment { get; set; }
    }

    /// <summary>One section of the example's detail list, with a header.</summary>
    internal class ExampleDetailGroup : IListItem, IRichedObjectDetailItem
    {
        /// <summary>
        /// The caller's list itself, not a copy, so SetDisplayValue and edits change
        /// ExampleSource.Pen.
        /// </summary>
        private readonly List<ExampleKeyValue> mRows;

        public ExampleDetailGroup(string header, List<ExampleKeyValue> rows)
        {
            Header = header;
            mRows = rows;
            foreach (var row in rows)
            {
                // ?? keeps text already present. This covers the given captions of the enum and
                // house rows, and every row's text once a first group has filled it, so a second
                // group over the same static list computes nothing.
                row.Display = row.Display ?? KeyValueDataHelper.GetDisplayValue(KeyValueDataHelper.GetKeyValueDataType(row.ValueType),
                    row.Value, null, row.Precision, row.UnitSymbol, row.UnitAlignment);
            }
        }

        public bool HasHeader => true;
        public string Header { get; set; }
        public IList Items => mRows;
        public int ItemCount => mRows.Count;
        /// <summary>
        /// The header is always counted: nine pen rows give 10 positions.
        /// </summary>
        public int TotalRowCount => ItemCount + 1;
        public bool IsAllRowEnabled { get; set; } = true;
        public bool IsHeaderEnabled { get; set; } = true;
        public bool CanEdit => true;
        public bool ShowIsRequiredIndicator => true;

        public int GetHeaderViewType() => (int)ERichedObjectDetailViewType.Header;
        public int GetItemViewType(int rowIndex) => (int)ERichedObjectDetailViewType.String;

        // The RecyclerView adapter makes the row views itself.
        public View GetHeaderView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent) => convertView;
        public View GetItemView(Context context, int position, int sectionIndex, int rowIndex, View convertView, ViewGroup parent) => convertView;

        public bool IsRowEnabled(int position, int sectionIndex, int rowIndex) => true;
        public void OnHeaderClick(View sender, int position, int sectionIndex) { }
        public void OnRowClick(View sender, int position, int sectionIndex, int rowIndex) { }

        public string GetDisplayValue(int rowIndex) => mRows[rowIndex].Display;
        public void SetDisplayValue(int rowIndex, string displayValue) => mRows[rowIndex].Display = displayValue;
        /// <summary>
        /// Derived from the type name on each call rather than cached.
        /// </summary>
        public ValueDataType GetValueType(int rowIndex) => KeyValueDataHelper.GetKeyValueDataType(mRows[rowIndex].ValueType);
        public IKeyInfo GetKeyInfo(int rowIndex) => mRows[rowIndex];
        public IObjKeyValue GetKeyValue(int rowIndex) => mRows[rowIndex];
    }

    /// <summary>The houses a pen can be in; answers at once from memory.</summary>
    internal class ExampleHouseController : ISimpleObjectController
    {
        /// <summary>
        /// Matched both by the pen's house row and by
        /// ExampleDetailFragment.GetSimpleObjectController.
        /// </summary>
        internal const string TypeDescriptor = "House";

        /// <summary>
        /// Houses[0] is the pen's starting house.
        /// </summary>
        internal static readonly ExampleHouse[] Houses =
        {
            new ExampleHouse { Id = "0f8b5c3e-1a4d-4c1e-9d2a-6b7e8f901a01", Name = "House A", Kind = "Layers" },
            new ExampleHouse { Id = "0f8b5c3e-1a4d-4c1e-9d2a-6b7e8f901a02", Name = "House B", Kind = "Rearing" },
            new ExampleHouse { Id = "0f8b5c3e-1a4d-4c1e-9d2a-6b7e8f901a03", Name = "House C", Kind = "Broilers" }
        };

        public event EventHandler<SimpleObjectEventArgs> OnData;
        public event EventHandler<SimpleObjectEventArgs> OnDataFailed;
        public event Action<object> OnDataLoading;

        public void GetData(string originId, string locationId)
        {
            // Both events fire synchronously within the call, loading first, so listeners must be
            // attached before GetData is called.
            OnDataLoading?.Invoke(this);
            OnData?.Invoke(this, new SimpleObjectEventArgs(Houses));
        }

        /// <summary>
        /// The data must be an ExampleHouse; any other SimpleObjectData throws
        /// InvalidCastException.
        /// </summary>
        public string GetCaption(SimpleObjectData data) => ((ExampleHouse)data).Name;

        public string GetSubCaption(SimpleObjectData data) => ((ExampleHouse)data).Kind;
    }

    internal class ExampleHouse : SimpleObjectData
    {
        public string Name { get; set; }
        public string Kind { get; set; }
    }
}
