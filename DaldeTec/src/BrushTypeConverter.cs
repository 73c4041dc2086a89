/*
 * Lets a string stand in for a Brush. The text is parsed by Xamarin.Forms' ColorTypeConverter and
 * wrapped in a SolidColorBrush, and only string sources are accepted.
 */
using System;
using System.Globalization;
namespace DaldeTec
{
	using Xamarin.Forms;

	public class BrushTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(Type sourceType)
		{
			if (sourceType == typeof(String))
				return true;
			return false;
		}

		public override object ConvertFrom(CultureInfo culture, object value)
		{
			ColorTypeConverter converter = new ColorTypeConverter();
			Color color = (Color)converter.ConvertFrom(culture, value);

			return new SolidColorBrush(color);
		}
	}
}
