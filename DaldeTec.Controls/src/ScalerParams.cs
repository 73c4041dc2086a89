/*
 * Carries two rectangles, an effective rectangle and an inversion flag as plain auto-properties,
 * with no checks or links between them.
 */
using Xamarin.Forms;
using DaldeTec;

namespace DaldeTec.Controls
{
	public  class ScalerParams
	{
		
		public Xamarin.Forms.Rectangle Window
		{
			get;
			set;
		}
		
		public Xamarin.Forms.Rectangle Viewport
		{
			get;
			set;
		}
		
		public bool IsInverted
		{
			get;
			set;
		}
		
		public Xamarin.Forms.Rectangle EffectiveViewport
		{
			get;
			set;
		}
	}
}
