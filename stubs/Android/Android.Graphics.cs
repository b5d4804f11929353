// Stand-in for Mono.Android's Android.Graphics: nothing is rendered. Canvas records what is drawn
// (lines, circles, ovals, rects, texts) so a drawing can be checked; bitmaps only know their size.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int mArgb;

        public Color(int argb) { mArgb = argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { mArgb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

        public byte A => (byte)(mArgb >> 24);
        public byte R => (byte)(mArgb >> 16);
        public byte G => (byte)(mArgb >> 8);
        public byte B => (byte)mArgb;

        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Aqua => new Color(unchecked((int)0xFF00FFFF));

        public static implicit operator int(Color color) => color.mArgb;
        public static bool operator ==(Color a, Color b) => a.mArgb == b.mArgb;
        public static bool operator !=(Color a, Color b) => a.mArgb != b.mArgb;
        public bool Equals(Color other) => mArgb == other.mArgb;
        public override bool Equals(object obj) => obj is Color c && c.mArgb == mArgb;
        public override int GetHashCode() => mArgb;
        public override string ToString() => "#" + mArgb.ToString("X8");
    }

    public enum Format { Unknown = 0, Translucent = -3, Transparent = -2, Opaque = -1, Rgba8888 = 1, Rgbx8888 = 2, Rgb888 = 3, Rgb565 = 4 }

    public class Canvas : Java.Lang.Object
    {
        // One drawing call: kind (line, circle, oval, rect, text), its coordinates, text and color.
        public sealed class Op
        {
            internal Op(string kind, float[] values, string text, Color color) { Kind = kind; Values = values; Text = text; Color = color; }
            public string Kind { get; }
            public float[] Values { get; }
            public string Text { get; }
            public Color Color { get; }
            public override string ToString() =>
                Kind + " " + string.Join(",", Array.ConvertAll(Values, v => v.ToString(CultureInfo.InvariantCulture))) + (Text == null ? "" : " \"" + Text + "\"") + " " + Color;
        }

        public List<Op> Ops { get; } = new List<Op>();

        void Add(string kind, Paint paint, string text, params float[] values) => Ops.Add(new Op(kind, values, text, paint?.Color ?? Color.Black));

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) => Add("line", paint, null, startX, startY, stopX, stopY);
        public void DrawCircle(float cx, float cy, float radius, Paint paint) => Add("circle", paint, null, cx, cy, radius);
        public void DrawOval(float left, float top, float right, float bottom, Paint paint) => Add("oval", paint, null, left, top, right, bottom);
        public void DrawRect(float left, float top, float right, float bottom, Paint paint) => Add("rect", paint, null, left, top, right, bottom);
        public void DrawRect(Rect r, Paint paint) => DrawRect(r.Left, r.Top, r.Right, r.Bottom, paint);
        public void DrawText(string text, float x, float y, Paint paint) => Add("text", paint, text, x, y);

        /// <summary>
        /// Save always returns 1, and Restore and ClipRect change nothing; recorded ops are kept as
        /// given, with no clipping or transform applied, unlike Android, where Save returns the
        /// save depth and a clip limits drawing.
        /// </summary>
        public int Save() => 1;
        public void Restore() { }
        public bool ClipRect(float left, float top, float right, float bottom) => true;
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }

        Style mStyle = Style.Fill;

        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public float TextSize { get; set; } = 12f;
        public bool AntiAlias { get; set; }

        public void SetStyle(Style style) => mStyle = style;

        // Text metrics of a plain fixed-width font: 0.55 em per character.
        public float MeasureText(string text) => text.Length * TextSize * 0.55f;
        public void GetTextBounds(string text, int start, int end, Rect bounds) =>
            bounds.Set(0, -(int)Math.Round(TextSize * 0.75f), (int)Math.Round(MeasureText(text.Substring(start, end - start))), (int)Math.Round(TextSize * 0.25f));
    }

    public class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }

    public class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public class Matrix : Java.Lang.Object
    {
        public const int MscaleX = 0, MtransX = 2, MscaleY = 4, MtransY = 5, Mpersp2 = 8;

        // Nothing is laid out, so every image matrix is the identity.
        public void GetValues(float[] values)
        {
            Array.Clear(values, 0, 9);
            values[MscaleX] = values[MscaleY] = values[Mpersp2] = 1f;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }
        public void Recycle() => IsRecycled = true;
    }

    // Decodes only the size of PNG and JPEG data.
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public Bitmap InBitmap { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            if (!TryGetSize(data, offset, length, out int width, out int height))
                return null;
            // The sample size divides the size as given, so 3 turns 300 into 100; Android instead
            // rounds it down to a power of two, which here would be 2, giving 150. InBitmap is
            // never reused.
            int sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (opts != null)
            {
                opts.OutWidth = width / sample;
                opts.OutHeight = height / sample;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return new Bitmap(width / sample, height / sample);
        }

        static bool TryGetSize(byte[] d, int o, int n, out int width, out int height)
        {
            width = height = 0;
            if (n >= 24 && d[o] == 0x89 && d[o + 1] == (byte)'P' && d[o + 2] == (byte)'N' && d[o + 3] == (byte)'G')
            {
                width = d[o + 16] << 24 | d[o + 17] << 16 | d[o + 18] << 8 | d[o + 19];
                height = d[o + 20] << 24 | d[o + 21] << 16 | d[o + 22] << 8 | d[o + 23];
                return true;
            }
            if (n < 4 || d[o] != 0xFF || d[o + 1] != 0xD8)
                return false;
            // JPEG: walk the segments to the frame header (SOFn).
            for (int i = o + 2; i + 8 < o + n && d[i] == 0xFF; i += 2 + (d[i + 2] << 8 | d[i + 3]))
            {
                byte marker = d[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = d[i + 5] << 8 | d[i + 6];
                    width = d[i + 7] << 8 | d[i + 8];
                    return true;
                }
            }
            return false;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal int ResourceId { get; set; }
        public Rect Bounds { get; } = new Rect();
        /// <summary>
        /// The base Drawable reports 1 here, unlike Android, where the base Drawable reports -1,
        /// meaning it has no intrinsic size.
        /// </summary>
        public virtual int IntrinsicWidth => 1;
        public virtual int IntrinsicHeight => 1;
        public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);
        public virtual void Draw(Canvas canvas) => canvas.DrawRect(Bounds, null);
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? 0;
        public override int IntrinsicHeight => Bitmap?.Height ?? 0;
    }
}
