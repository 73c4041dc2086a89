/*
 * Describes a linear gradient with plain, non-bindable properties that raise no change notices. By
 * default the custom direction is off, the line runs from (0,0) to (0,1) with non-absolute
 * coordinates, and the stop list is empty.
 */
using System;using Xamarin.Forms.Xaml;using Xamarin.Forms;



namespace DaldeTec
{
    public class LinearGradientBrush : Brush
    {
		bool _useCustomDirection;
		double _startX;
		double _startY;
		double _endX;
		double _endY;
		bool _isAbsolute;
		GradientStopCollection _gradientStops;

		public LinearGradientBrush()
			: base()
		{
			_useCustomDirection = false;
			_startX = 0;
			_startY = 0;
			_endX = 0;
			_endY = 1;
			_isAbsolute = false;
			_gradientStops = new GradientStopCollection();
		}

		public bool UseCustomDirection
		{
			get { return _useCustomDirection; }
			set { _useCustomDirection = value; }
		}

		public double StartX
		{
			get { return _startX; }
			set { _startX = value; }
		}

		public double StartY
		{
			get { return _startY; }
			set { _startY = value; }
		}

		public double EndX
		{
			get { return _endX; }
			set { _endX = value; }
		}

		public double EndY
		{
			get { return _endY; }
			set { _endY = value; }
		}

		public bool IsAbsolute
		{
			get { return _isAbsolute; }
			set { _isAbsolute = value; }
		}

		/// <summary>
		/// The list is created once in the constructor and cannot be replaced from outside, so
		/// stops are added to it instead.
		/// </summary>
		public GradientStopCollection GradientStops
		{
			get { return _gradientStops; }
			private set { _gradientStops = value; }
		}
    }
}
