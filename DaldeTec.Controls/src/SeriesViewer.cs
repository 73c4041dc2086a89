/*
 * Base of the chart controls that show series. It holds the chart's series and the responder
 * through which the platform renderer answers questions about what it has drawn; the responder is
 * null until the renderer is ready.
 */
using System.Collections.ObjectModel;
using DaldeTec;

namespace DaldeTec.Controls
{
	public abstract class SeriesViewer : ViewBase
	{
		public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();

		internal ISeriesViewerMethodResponder MethodResponder { get; set; }
	}

	internal interface ISeriesViewerMethodResponder
	{
		double ActualWindowScaleHorizontal { get; }
		double ActualWindowScaleVertical { get; }
	}

	internal interface IDataChartMethodResponder : ISeriesViewerMethodResponder
	{
		string ExportSerializedVisualData();
	}
}
