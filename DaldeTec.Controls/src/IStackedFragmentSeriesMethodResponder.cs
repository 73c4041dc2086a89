/*
 * The values in effect for a fragment of a stacked series, as the renderer reports them to
 * StackedFragmentSeries.
 */
using Xamarin.Forms;

namespace DaldeTec.Controls
{
	/// <summary>
	/// Every member is a getter, so StackedFragmentSeries can only read the effective values
	/// through this interface and can never set them.
	/// </summary>
	internal interface IStackedFragmentSeriesMethodResponder
	{
		/// <summary>
		/// The brushes use DaldeTec.Brush, not a Xamarin.Forms type, so renderers must report them
		/// in that form.
		/// </summary>
		DaldeTec.Brush ActualBrush { get; }
		DaldeTec.Brush ActualMarkerBrush { get; }
		DaldeTec.Brush ActualMarkerOutline { get; }
		DaldeTec.Brush ActualOpacityMask { get; }
		DaldeTec.Brush ActualOutline { get; }
		DaldeTec.DoubleCollection ActualDashArray { get; }
		PenLineCap ActualDashCap { get; }
		PenLineCap ActualEndCap { get; }
		PenLineCap ActualStartCap { get; }
		double ActualAreaFillOpacity { get; }
		double ActualOpacity { get; }
		double ActualRadiusX { get; }
		double ActualRadiusY { get; }
		double ActualShadowBlur { get; }
		double ActualShadowOffsetX { get; }
		double ActualShadowOffsetY { get; }
		double ActualThickness { get; }
		bool ActualIsDropShadowEnabled { get; }
		bool ActualUseLightweightMarkers { get; }
		bool ActualUseSingleShadow { get; }
		/// <summary>
		/// Color is Xamarin.Forms.Color, taken from the using at the top, so it is the one member
		/// here that is a Forms value.
		/// </summary>
		Color ActualShadowColor { get; }
		/// <summary>
		/// Visibility and MarkerType resolve to the enums in the enclosing DaldeTec namespace, so a
		/// renderer can report only Visible or Collapsed, and only Unset or Circle.
		/// </summary>
		Visibility ActualLegendItemVisibility { get; }
		Visibility ActualVisibility { get; }
		MarkerType ActualMarkerType { get; }
		object ActualToolTip { get; }
	}
}
