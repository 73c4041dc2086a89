/*
 * Vertical value axis. Its range runs from MinimumValue to MaximumValue; NaN, the default, leaves
 * that end to the renderer, which fits it to the data.
 */
using Xamarin.Forms;

namespace DaldeTec.Controls
{
	public class NumericYAxis : Axis
	{
		public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create("MinimumValue", typeof(double), typeof(NumericYAxis), double.NaN);
		public double MinimumValue
		{
			get { return (double)GetValue(MinimumValueProperty); }
			set { SetValue(MinimumValueProperty, value); }
		}

		public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create("MaximumValue", typeof(double), typeof(NumericYAxis), double.NaN);
		public double MaximumValue
		{
			get { return (double)GetValue(MaximumValueProperty); }
			set { SetValue(MaximumValueProperty, value); }
		}
	}
}
