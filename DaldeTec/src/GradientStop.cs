/*
 * A color paired with an offset along the gradient. The offset starts at 0 and the color at its
 * type default, and neither raises change notices.
 */
using System.Collections;using System.Collections.Generic;using System.ComponentModel;using System.Text;
using Xamarin.Forms;

namespace DaldeTec
{
	public class GradientStop
	{
		Color _color;
		double _offset;

		public GradientStop()
			: base()
		{
			Offset = 0;
		}

		#region Color
		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}
		#endregion // Color

		public double Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}

	}
}
