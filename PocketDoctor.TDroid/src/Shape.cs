/*
 * Draws a filled circle centred in the canvas, with a radius of half the shorter side. For
 * example, a 100×60 canvas gets radius 30 at (50, 30). ShapeView must be set before the first
 * Draw.
 */
using Android.Content;
using Android.Graphics;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// ShapeView 的原生视图：画一个 ShapeView.Color 颜色的实心圆
    /// </summary>
    public class Shape : Android.Views.View
    {
        public Shape(float density, Context context) : base(context)
        {
        }

        public PocketDoctor.Controls.ShapeView ShapeView { get; set; }

        public override void Draw(Canvas canvas)
        {
            var c = ShapeView.Color;
            // Forms colour channels run from 0 to 1 and are scaled to 0–255 by truncation, so 0.5
            // becomes 127.
            var paint = new Paint { Color = Color.Argb((int)(c.A * 255), (int)(c.R * 255), (int)(c.G * 255), (int)(c.B * 255)) };
            canvas.DrawCircle(canvas.Width / 2f, canvas.Height / 2f, System.Math.Min(canvas.Width, canvas.Height) / 2f, paint);
        }
    }
}
