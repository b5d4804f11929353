/*
 * Checks what the history plot's tracker draws at a hit point, using a canvas that records each
 * drawing operation with its kind, numbers and text. Draw builds a one-series plot with the given
 * bottom time axis and a left egg-weight axis in grams. It places the hit at screen point (120,
 * 150) inside a 400 by 300 plot area and returns the canvas after one Draw call.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using OxyPlot;
using OxyPlot.Axes;
using VELSANIA.Plugins.History.UI;
using Xunit;

namespace VELSANIA.Tests
{
    public class PlotTrackerTests
    {
        private static Canvas Draw(Axis xAxis, DateTime x)
        {
            // Precision 1 rounds the tracked value to one decimal, so 62.456 is shown as 62.5.
            var series = new HorizontalLineSeries { Precision = 1 };
            var model = new PlotModel();
            model.Axes.Add(xAxis);
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = "Egg weight", Unit = "g" });
            model.Series.Add(series);
            ((IPlotModel)model).Update(true);
            // The tracker draws against PlotArea, which gives the vertical line its span from 0 to
            // 300.
            var tracker = new PlotTracker(Application.Context, null) { PlotArea = new OxyRect(0, 0, 400, 300) };
            tracker.TrackerHitResult = new TrackerHitResult
            {
                Position = new ScreenPoint(120, 150),
                DataPoint = new DataPoint(DateTimeAxis.ToDouble(x), 62.456),
                Series = series
            };
            var canvas = new Canvas();
            tracker.Draw(canvas);
            return canvas;
        }

        [Fact]
        public void TrackerDrawsLineDotAndBothTextLinesAtTheHit()
        {
            var time = new DateTime(2026, 12, 11, 6, 30, 0);
            // The batch-day axis counts days from BatchStart, so a hit ten days later reads "Batch
            // Day: 10"; the plain date axis formats the same time as a full date and time.
            var batch = Draw(new BatchDayAxis { Position = AxisPosition.Bottom, BatchStart = new DateTime(2026, 12, 1) }, time);
            var date = Draw(new DateTimeAxis { Position = AxisPosition.Bottom }, time);

            var line = batch.Ops.First(o => o.Kind == "line");
            Assert.Equal(new[] { 120f, 0f, 120f, 300f }, line.Values);
            var dot = batch.Ops.Single(o => o.Kind == "circle");
            // The dot is centred on the hit position with radius 7.
            Assert.Equal(new[] { 120f, 150f, 7f }, dot.Values);
            Assert.Equal(new[] { "Batch Day: 10", "Egg weight: 62.5 g" }, batch.Ops.Where(o => o.Kind == "text").Select(o => o.Text));
            // The expected text is built with the running culture's formatting of the same
            // pattern, so the check holds under any device locale.
            Assert.Equal(time.ToString("d MMM yyyy h:mm:ss tt"), date.Ops.First(o => o.Kind == "text").Text);
        }
    }
}
