// Stand-in for Android.Graphics (+ Drawables): bitmaps decoded, scaled and JPEG-compressed by SkiaSharp, written
// from the members that 006 calls (UtilPicture, the list adapters, the lock screen background).
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat { Jpeg, Png }

        internal SKBitmap Pixels;
        internal Bitmap(SKBitmap pixels) { Pixels = pixels; }
        public int Width { get { return Pixels.Width; } }
        public int Height { get { return Pixels.Height; } }

        /// <summary>Writes the bitmap to the stream; quality runs from 0 to 100 as on Android.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (quality < 0 || quality > 100) throw new ArgumentException("quality must be 0..100");
            using (var data = Pixels.Encode(format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png, quality))
                data.SaveTo(stream);
            return true;
        }

        /// <summary>Frees the pixels (Dispose only lets go of the managed peer, as on Android).</summary>
        public void Recycle() { Pixels?.Dispose(); }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var pixels = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return pixels == null ? null : new Bitmap(pixels);
        }

        /// <summary>Decodes a file; with InJustDecodeBounds only the size is read, and InSampleSize shrinks by a power of 2.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (opts.InJustDecodeBounds)
            {
                using (var codec = SKCodec.Create(pathName))
                {
                    opts.OutWidth = codec?.Info.Width ?? -1;
                    opts.OutHeight = codec?.Info.Height ?? -1;
                }
                return null;
            }
            var pixels = SKBitmap.Decode(pathName);
            if (pixels == null) return null;
            int sample = 1;
            while (sample * 2 <= Math.Max(opts.InSampleSize, 1)) sample *= 2;
            if (sample > 1)
            {
                var scaled = pixels.Resize(new SKImageInfo(Math.Max(1, pixels.Width / sample), Math.Max(1, pixels.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear));
                pixels.Dispose();
                pixels = scaled;
            }
            opts.OutWidth = pixels.Width;
            opts.OutHeight = pixels.Height;
            return new Bitmap(pixels);
        }
    }

    public struct Color
    {
        public byte A, R, G, B;
        public static Color Rgb(int red, int green, int blue) { return Argb(255, red, green, blue); }
        public static Color Argb(int alpha, int red, int green, int blue) { return new Color { A = (byte)alpha, R = (byte)red, G = (byte)green, B = (byte)blue }; }
    }

    public class Paint : Java.Lang.Object
    {
        /// <summary>
        /// Only the color is kept in this stub, and every shape is drawn filled and antialiased.
        /// Android's Paint also carries style, stroke width and other settings.
        /// </summary>
        public Color Color { get; set; }
    }

    /// <summary>Draws on a bitmap.</summary>
    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; }
        public int Width { get { return bitmap.Width; } }
        public int Height { get { return bitmap.Height; } }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint) { Draw(paint, (c, p) => c.DrawRect(new SKRect(left, top, right, bottom), p)); }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { Draw(paint, (c, p) => c.DrawCircle(cx, cy, radius, p)); }

        void Draw(Paint paint, Action<SKCanvas, SKPaint> draw)
        {
            using (var canvas = new SKCanvas(bitmap.Pixels))
            using (var p = new SKPaint { Color = new SKColor(paint.Color.R, paint.Color.G, paint.Color.B, paint.Color.A), IsAntialias = true })
                draw(canvas, p);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
}
