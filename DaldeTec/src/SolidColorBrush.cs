/*
 * A brush of a single color held in a bindable property, so the color can be bound or styled.
 */
using Xamarin.Forms;

namespace DaldeTec
{
	public class SolidColorBrush : Brush
	{
		public SolidColorBrush()
			: base()
		{
		}

		public SolidColorBrush(Color color )
			: base()
		{
			this.Color = color;
		}

		/// <summary>
		/// The color defaults to Transparent when none is given.
		/// </summary>
		public static readonly BindableProperty ColorProperty = BindableProperty.Create<SolidColorBrush, Xamarin.Forms.Color>(p => p.Color, Color.Transparent);

		public Xamarin.Forms.Color Color
		{
			get { return (Xamarin.Forms.Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}
	}
}
