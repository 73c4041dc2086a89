/*
 * Abstract bindable base for brushes, and strings given for it are converted through
 * BrushTypeConverter.
 */
using Xamarin.Forms;

namespace DaldeTec
{	
	[TypeConverter(typeof(BrushTypeConverter))]
	public abstract class Brush : BindableObject
	{
		protected Brush()
		{

		}
	}
}
