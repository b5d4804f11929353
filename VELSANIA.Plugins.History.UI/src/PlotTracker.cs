/*
 * Draws an overlay marker for one OxyPlot tracker hit on an Android view: a red vertical line
 * across the plot area at the hit's X, a red dot at the hit point, and a bordered white box
 * holding an X line and a Y line of text. Assigning TrackerHitResult triggers a redraw, and null
 * hides everything. PlotArea sets the vertical extent of the line, the box's vertical position and
 * its right-hand limit; the view sets it only at construction, so callers keep it current.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using OxyPlot;
using OxyPlot.Xamarin.Android;

namespace VELSANIA.Plugins.History.UI
{
    public class PlotTracker : View
    {
        private TrackerHitResult mTrackerHitResult;

        public const double SCALE = 1d;

        public TrackerHitResult TrackerHitResult
        {
            get => mTrackerHitResult;
            set
            {
                mTrackerHitResult = value;
                // Schedules OnDraw so the marker moves with every new hit.
                Invalidate();
            }
        }
        public OxyRect PlotArea { get; set; }

        public PlotTracker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PlotTracker(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Captures the view's bounds as they are at construction.
            PlotArea = new OxyRect(Left, Top, Width, Height);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // No hit means nothing beyond the base drawing.
            if (TrackerHitResult == null)
                return;

            // Both scales are 1, so OxyPlot drawing and the direct canvas calls below share the
            // same pixel coordinates.
            CanvasRenderContext rc = new CanvasRenderContext(SCALE,
                                                             SCALE);
            rc.SetTarget(canvas);

            var markerColor = OxyColors.Red;
            float thumbOffset = 5;
            float blockOffset = 10;

            Paint markerPaint = new Paint
                                {
                                    AntiAlias = true
                                };
            markerPaint.SetStyle(Paint.Style.FillAndStroke);
            markerPaint.StrokeWidth = 1f;
            markerPaint.Color = markerColor.ToColor();

            // Vertical line
            var seriesPoints = new List<ScreenPoint>();

            seriesPoints.Add(new ScreenPoint(TrackerHitResult.Position.X, PlotArea.Top));
            seriesPoints.Add(new ScreenPoint(TrackerHitResult.Position.X, PlotArea.Bottom));

            rc.DrawLine(seriesPoints, markerColor, SCALE, EdgeRenderingMode.Automatic, LineStyleHelper.GetDashArray(LineStyle.Solid), LineJoin.Miter);

            canvas.DrawCircle((float)TrackerHitResult.Position.X,
                              (float)TrackerHitResult.Position.Y,
                              7,
                              markerPaint);

            markerPaint.Color = Color.Black;
            markerPaint.TextSize = 18;

            // X
            string xText = GetXAxisText();
            Rect xTextBounds = new Rect();
            markerPaint.GetTextBounds(xText, 0, xText.Length, xTextBounds);

            // Y
            string yText = GetYAxisText();
            Rect yTextBounds = new Rect();
            markerPaint.GetTextBounds(yText, 0, yText.Length, yTextBounds);

            // The wider of the two labels sets the box width.
            var textWidth = xTextBounds.Width() > yTextBounds.Width() ? xTextBounds.Width() : yTextBounds.Width();

            // Centres the text on the hit X and, through textOffsetY, on PlotArea.Top, so the box
            // straddles the plot's top edge.
            float textOffsetX = -textWidth / 2;

            float textHeights = xTextBounds.Height() + thumbOffset + yTextBounds.Height();
            float textOffsetY = -textHeights / 2;

            var left = TrackerHitResult.Position.X + textOffsetX;

            // Keeps the padded box inside the right edge: with Right 300, hit X 310 and text width
            // 60, left is 280 and 280+80 exceeds 300, so left becomes 220 and the box spans 210 to
            // 290.
            if (left + textWidth + blockOffset + blockOffset > PlotArea.Right)
            {
                left = PlotArea.Right - blockOffset - blockOffset - textWidth;
            }

            // Pads the text block by blockOffset on every side.
            OxyRect r = new OxyRect(left - blockOffset, PlotArea.Top + textOffsetY - blockOffset,
                                    textWidth + blockOffset + blockOffset, textHeights + blockOffset + blockOffset);

            rc.DrawRectangleAsPolygon(r, OxyColors.White, OxyColors.Black, SCALE);

            // DrawText takes a baseline, so the first line sits one text height below the block
            // top.
            canvas.DrawText(xText,
                            (float)left,
                            (float)(PlotArea.Top + textOffsetY + xTextBounds.Height()),
                            markerPaint);
            // The second baseline adds the gap and the second text's height.
            canvas.DrawText(yText,
                            (float)left,
                            (float)(PlotArea.Top + textOffsetY + xTextBounds.Height() + thumbOffset + yTextBounds.Height()),
                            markerPaint);
        }

        private string GetXAxisText()
        {
            // With an axis, its GetValue turns the data X into the axis's value type; without one,
            // the raw double is shown.
            object x = TrackerHitResult.XAxis != null ? TrackerHitResult.XAxis.GetValue(TrackerHitResult.DataPoint.X) : TrackerHitResult.DataPoint.X;
            if (TrackerHitResult.XAxis is BatchDayAxis)
            {
                // Assumes the BatchDayAxis value is a DateTime; anything else throws.
                var dt = (System.DateTime)x;
                var batchDayAxis = (BatchDayAxis)TrackerHitResult.XAxis;
                return "Batch Day: " + batchDayAxis.GetDayNumber(dt).ToString();
            }
            else if (TrackerHitResult.XAxis is OxyPlot.Axes.DateTimeAxis)
                return ((System.DateTime)x).ToString("d MMM yyyy h:mm:ss tt");
            else
                return x.ToString();
        }
        private string GetYAxisText()
        {
            // With no Y axis, the series title is used and the unit is empty.
            string yTitle = TrackerHitResult.YAxis?.Title ?? TrackerHitResult.Series.Title;
            string yUnit = TrackerHitResult.YAxis?.Unit ?? string.Empty;

            object y = TrackerHitResult.YAxis != null ? TrackerHitResult.YAxis.GetValue(TrackerHitResult.DataPoint.Y) : TrackerHitResult.DataPoint.Y;

            // Any series other than HorizontalLineSeries throws InvalidCastException here.
            HorizontalLineSeries series = (HorizontalLineSeries)TrackerHitResult.Series;

            int precision = series.Precision;
            // Precision 2 gives "00", so the format becomes "{1:0.00}" and 3.14159 prints as 3.14.
            string precisionFormat = new string('0', precision);

            string yString = "{0}: {1:0." + precisionFormat + "} {2}";
            return string.Format(yString, yTitle, y, yUnit);
        }
    }
}
