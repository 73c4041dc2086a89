/*
 * What the renderer knows about one drawn item, as ChartDataContext hands it out.
 */
namespace DaldeTec.Controls
{
	internal interface IInternalChartDataContext
	{
		Series Series { get; }
		StackedFragmentSeries FragmentSeries { get; }
		object Item { get; }
		XFDataChart Chart { get; }
		DaldeTec.Brush ActualItemBrush { get; }
		DaldeTec.Brush ItemBrush { get; }
		object ItemLabel { get; }
		DaldeTec.Brush Outline { get; }
		double Thickness { get; }
	}
}
