using System;

namespace VELSANIA.Plugins.History.Core.Controller
{
    /// <summary>How a history range is chosen: days back from now, or dates.</summary>
    public enum HistoryMode
    {
        DaysBack,
        Date
    }

    /// <summary>The history range a user chose (HistoryMode and HistoryType as their int values).</summary>
    public class HistorySetting
    {
        public int HistoryMode { get; set; }

        public int HistoryType { get; set; }

        /// <summary>The custom range; DateTime.MinValue when unset.</summary>
        public DateTime DateCustomFrom { get; set; }

        public DateTime DateCustomTo { get; set; }
    }
}
