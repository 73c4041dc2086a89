/*
 * Style values for a drawn shape. Opacity and StrokeThickness start as NaN and the brushes as
 * null, so unset values can be told apart, using double.IsNaN for the numbers.
 */
using System;using Xamarin.Forms.Xaml;using Xamarin.Forms;

namespace DaldeTec
{
	public class PrimitiveStyle
	{
		public PrimitiveStyle()
		{
			this.Opacity = Double.NaN;
			this.StrokeThickness = Double.NaN;
		}

		public Brush Fill { get; set; }
		public double Opacity { get; set; }
		public Brush Stroke { get; set; }
		public double StrokeThickness { get; set; }
	}
}
