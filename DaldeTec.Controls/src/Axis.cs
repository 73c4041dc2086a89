/*
 * Base of the chart axes: the axis label, where the labels are placed and how much room they get.
 * What only the drawn axis knows (whether it is a category axis, how many items it shows) comes
 * from the responder, which is null until the platform renderer is ready.
 */
using Xamarin.Forms;
using DaldeTec;

namespace DaldeTec.Controls
{
	public abstract class Axis : BindableBase
	{
		public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(Axis), null);
		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		public static readonly BindableProperty LabelLocationProperty = BindableProperty.Create("LabelLocation", typeof(AxisLabelsLocation), typeof(Axis), AxisLabelsLocation.OutsideBottom);
		public AxisLabelsLocation LabelLocation
		{
			get { return (AxisLabelsLocation)GetValue(LabelLocationProperty); }
			set { SetValue(LabelLocationProperty, value); }
		}

		/// <summary>
		/// NaN, the default, leaves the room for the labels to the renderer.
		/// </summary>
		public static readonly BindableProperty LabelExtentProperty = BindableProperty.Create("LabelExtent", typeof(double), typeof(Axis), double.NaN);
		public double LabelExtent
		{
			get { return (double)GetValue(LabelExtentProperty); }
			set { SetValue(LabelExtentProperty, value); }
		}

		internal IAxisMethodResponder MethodResponder { get; set; }
	}

	internal interface IAxisMethodResponder
	{
		bool IsCategory { get; }
		int ItemsCount { get; }
	}

	public class AxesCollection : System.Collections.ObjectModel.ObservableCollection<Axis>
	{
	}
}
