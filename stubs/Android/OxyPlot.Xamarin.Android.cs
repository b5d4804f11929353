// Stand-in for OxyPlot.Xamarin.Android: a render context for OxyPlot.Core 2.2.0 that draws onto the
// stand-in (recording) Canvas, and the OxyColor to Android Color conversion.
using System.Collections.Generic;
using Android.Graphics;

namespace OxyPlot.Xamarin.Android
{
    public static class ExtensionMethods
    {
        public static Color ToColor(this OxyColor color) => Color.Argb(color.A, color.R, color.G, color.B);
    }

    // Coordinates are multiplied by scale, text sizes also by fontScale.
    public class CanvasRenderContext : ClippingRenderContext
    {
        readonly double mScale, mFontScale;
        Canvas mCanvas;

        public CanvasRenderContext(double scale, double fontScale)
        {
            mScale = scale;
            mFontScale = fontScale;
            RendersToScreen = true;
        }

        public void SetTarget(Canvas canvas) => mCanvas = canvas;

        float S(double value) => (float)(value * mScale);

        Paint PaintOf(OxyColor color, double thickness, Paint.Style style)
        {
            var paint = new Paint { Color = color.ToColor(), StrokeWidth = S(thickness), AntiAlias = true };
            paint.SetStyle(style);
            return paint;
        }

        /// <summary>
        /// The dash array, line join and edge rendering mode are ignored, so every line is drawn
        /// solid, where the library's context applies the dashes.
        /// </summary>
        public override void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray = null, LineJoin lineJoin = LineJoin.Miter)
        {
            if (!stroke.IsVisible() || thickness <= 0)
                return;
            var paint = PaintOf(stroke, thickness, Paint.Style.Stroke);
            for (int i = 0; i + 1 < points.Count; i++)
                mCanvas.DrawLine(S(points[i].X), S(points[i].Y), S(points[i + 1].X), S(points[i + 1].Y), paint);
        }

        // A polygon is recorded as its outline.
        public override void DrawPolygon(IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray = null, LineJoin lineJoin = LineJoin.Miter)
        {
            var color = stroke.IsVisible() && thickness > 0 ? stroke : fill;
            if (!color.IsVisible() || points.Count < 2)
                return;
            var paint = PaintOf(color, thickness, stroke.IsVisible() ? Paint.Style.Stroke : Paint.Style.Fill);
            for (int i = 0; i < points.Count; i++)
            {
                var next = points[(i + 1) % points.Count];
                mCanvas.DrawLine(S(points[i].X), S(points[i].Y), S(next.X), S(next.Y), paint);
            }
        }

        public override void DrawRectangle(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode)
        {
            if (fill.IsVisible())
                mCanvas.DrawRect(S(rect.Left), S(rect.Top), S(rect.Right), S(rect.Bottom), PaintOf(fill, 0, Paint.Style.Fill));
            if (stroke.IsVisible() && thickness > 0)
                mCanvas.DrawRect(S(rect.Left), S(rect.Top), S(rect.Right), S(rect.Bottom), PaintOf(stroke, thickness, Paint.Style.Stroke));
        }

        // OxyPlot 2.0's rendering extension, which 2.2 no longer has; the app calls it on this context.
        public void DrawRectangleAsPolygon(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness) =>
            DrawRectangle(rect, fill, stroke, thickness, EdgeRenderingMode.Automatic);

        public override void DrawEllipse(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode)
        {
            if (fill.IsVisible())
                mCanvas.DrawOval(S(rect.Left), S(rect.Top), S(rect.Right), S(rect.Bottom), PaintOf(fill, 0, Paint.Style.Fill));
            if (stroke.IsVisible() && thickness > 0)
                mCanvas.DrawOval(S(rect.Left), S(rect.Top), S(rect.Right), S(rect.Bottom), PaintOf(stroke, thickness, Paint.Style.Stroke));
        }

        /// <summary>
        /// Rotation, font family, font weight and maxSize are ignored here, where the library's
        /// context rotates and styles the text.
        /// </summary>
        public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily = null, double fontSize = 10, double fontWeight = 500, double rotation = 0, HorizontalAlignment halign = HorizontalAlignment.Left, VerticalAlignment valign = VerticalAlignment.Top, OxySize? maxSize = null)
        {
            if (string.IsNullOrEmpty(text) || !fill.IsVisible())
                return;
            var size = MeasureText(text, fontFamily, fontSize, fontWeight);
            double x = p.X - (halign == HorizontalAlignment.Center ? size.Width / 2 : halign == HorizontalAlignment.Right ? size.Width : 0);
            double y = p.Y + (valign == VerticalAlignment.Top ? size.Height : valign == VerticalAlignment.Middle ? size.Height / 2 : 0);
            var paint = PaintOf(fill, 0, Paint.Style.Fill);
            paint.TextSize = S(fontSize * mFontScale);
            mCanvas.DrawText(text, S(x), S(y), paint);
        }

        // A plain fixed-width font: 0.55 em per character.
        public override OxySize MeasureText(string text, string fontFamily = null, double fontSize = 10, double fontWeight = 500) =>
            string.IsNullOrEmpty(text) ? OxySize.Empty : new OxySize(text.Length * fontSize * mFontScale * 0.55, fontSize * mFontScale);

        protected override void SetClip(OxyRect clippingRectangle)
        {
            mCanvas.Save();
            mCanvas.ClipRect(S(clippingRectangle.Left), S(clippingRectangle.Top), S(clippingRectangle.Right), S(clippingRectangle.Bottom));
        }

        protected override void ResetClip() => mCanvas.Restore();
    }
}
