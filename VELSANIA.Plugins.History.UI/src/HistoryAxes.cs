using System;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>A time axis labelled with the day numbers of a batch.</summary>
    public class BatchDayAxis : DateTimeAxis
    {
        /// <summary>The moment the batch's day 0 starts.</summary>
        public DateTime BatchStart { get; set; }

        public int GetDayNumber(DateTime time)
        {
            return (int)Math.Floor((time - BatchStart).TotalDays);
        }
    }

    /// <summary>A line series whose values are shown with Precision decimals.</summary>
    public class HorizontalLineSeries : LineSeries
    {
        public int Precision { get; set; }
    }
}
