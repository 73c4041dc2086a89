/*
 * Defines a view with a single bindable Color, defaulting to Color.Default, for a platform
 * renderer to draw.
 */
using Xamarin.Forms;

namespace PocketDoctor.Controls
{
    /// <summary>
    /// 图形控件（Android 由 ShapeRenderer 绘制）
    /// </summary>
    public class ShapeView : View
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ShapeView), Color.Default);

        public Color Color
        {
            // Reads and writes through ColorProperty so bindings and styles can set it.
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }
}
