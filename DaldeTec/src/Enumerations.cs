/*
 * Shared enumerations for keys, interaction modes, stretching, sweep direction, caps, alignment
 * and bound value types.
 */
using System;

namespace DaldeTec
{
	[Flags]
	public enum ModifierKeys
	{
		None = 0,
		Alt = 1,
		Control = 2,
		Shift = 4,
		Windows = 8,
		/// <summary>
		/// The Windows and Apple members share the flag value 8, so one key combination reads as
		/// both.
		/// </summary>
		Apple = 8,
	}

	public enum InteractionState
	{
		None,
		DragZoom,
		DragPan,
		Auto,
	}

	public enum Stretch
	{
		None,
		Fill,
		Uniform,
		UniformToFill
	}

	public enum SweepDirection
	{
		Counterclockwise,
		Clockwise
	}


	public enum PenLineCap
	{
		Flat,
		Square,
		Round,
		Triangle
	}

	public enum LineCap
	{
		None,
		Ellipse,
		Arrow,
		SolidArrow,
		Diamond,
		Tee,
		Square,
		Cross
	}

	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right,
		Stretch
	}

	/// <summary>
	/// Chooses which typed array ColumnDataSourceHelper allocates and fills for a path.
	/// </summary>
	internal enum MemberPathType
	{
		DoubleValue,
		DateValue,
		IntValue,
		StringValue
	}
}
