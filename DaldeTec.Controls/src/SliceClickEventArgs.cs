/*
 * Event data and handler of a click on a pie slice.
 */
using System;

namespace DaldeTec.Controls
{
	public class SliceClickEventArgs : EventArgs
	{
	}

	public delegate void SliceClickEventHandler(object sender, SliceClickEventArgs e);
}
