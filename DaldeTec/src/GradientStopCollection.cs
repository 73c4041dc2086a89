/*
 * Plain list of gradient stops, which unlike BrushCollection raises no change notices.
 */
using System.Collections;using System.Collections.Generic;using System.ComponentModel;using System.Text;

namespace DaldeTec
{
	public class GradientStopCollection : System.Collections.Generic.List<GradientStop>
	{
		public GradientStopCollection()
			: base()
		{
		}
	}
}
