/*
 * Creates the native Shape view for a ShapeView element, passing it the display density and the
 * element. This happens only on first attachment, when there is no old element.
 */
using ShapeView = PocketDoctor.Controls.ShapeView;
using Xamarin.Forms.Platform.Android;

namespace PocketDoctor.TDroid
{
    public class ShapeRenderer : ViewRenderer<ShapeView, Shape>
    {
        public ShapeRenderer()
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<ShapeView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            var dimens = Resources.DisplayMetrics;

            var shape = new Shape(dimens.Density, Context) { ShapeView = Element };

            SetNativeControl(shape);
        }
    }
}
