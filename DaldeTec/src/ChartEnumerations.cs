/*
 * Enumerations of the chart controls: marker shapes, visibility, pie labels and leader lines, the
 * others category, grid lines and axis label placement.
 */
namespace DaldeTec
{
	public enum MarkerType
	{
		Unset,
		Circle
	}

	public enum Visibility
	{
		Visible,
		Collapsed
	}

	public enum LeaderLineType
	{
		Straight
	}

	public enum OthersCategoryType
	{
		Number
	}

	public enum LabelsPosition
	{
		None
	}

	public enum GridMode
	{
		None
	}

	public enum AxisLabelsLocation
	{
		OutsideBottom
	}
}
