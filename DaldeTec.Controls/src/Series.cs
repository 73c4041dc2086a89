/*
 * Base of the chart series: the items a series shows. A category series reads one value per item
 * through ValueMemberPath and places item i in slot i of its category X axis, against its numeric
 * Y axis. Resolution is how many pixels the renderer may merge into one point.
 */
using System.Collections;
using Xamarin.Forms;

namespace DaldeTec.Controls
{
	public abstract class Series : BindableBase
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(Series), null);
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}
	}

	public abstract class CategorySeries : Series
	{
		public static readonly BindableProperty ValueMemberPathProperty = BindableProperty.Create("ValueMemberPath", typeof(string), typeof(CategorySeries), null);
		public string ValueMemberPath
		{
			get { return (string)GetValue(ValueMemberPathProperty); }
			set { SetValue(ValueMemberPathProperty, value); }
		}

		public static readonly BindableProperty ResolutionProperty = BindableProperty.Create("Resolution", typeof(double), typeof(CategorySeries), 1.0);
		public double Resolution
		{
			get { return (double)GetValue(ResolutionProperty); }
			set { SetValue(ResolutionProperty, value); }
		}

		public static readonly BindableProperty XAxisProperty = BindableProperty.Create("XAxis", typeof(CategoryXAxis), typeof(CategorySeries), null);
		public CategoryXAxis XAxis
		{
			get { return (CategoryXAxis)GetValue(XAxisProperty); }
			set { SetValue(XAxisProperty, value); }
		}

		public static readonly BindableProperty YAxisProperty = BindableProperty.Create("YAxis", typeof(NumericYAxis), typeof(CategorySeries), null);
		public NumericYAxis YAxis
		{
			get { return (NumericYAxis)GetValue(YAxisProperty); }
			set { SetValue(YAxisProperty, value); }
		}
	}

	/// <summary>
	/// Joins the values with a line.
	/// </summary>
	public class LineSeries : CategorySeries
	{
	}

	/// <summary>
	/// Marks each value with a marker of MarkerType.
	/// </summary>
	public class PointSeries : CategorySeries
	{
		public static readonly BindableProperty MarkerTypeProperty = BindableProperty.Create("MarkerType", typeof(MarkerType), typeof(PointSeries), MarkerType.Unset);
		public MarkerType MarkerType
		{
			get { return (MarkerType)GetValue(MarkerTypeProperty); }
			set { SetValue(MarkerTypeProperty, value); }
		}
	}
}
