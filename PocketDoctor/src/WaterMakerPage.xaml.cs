/*
 * A page whose content is defined entirely by its XAML, with no logic in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{	
	public partial class WaterMakerPage : ContentPage
	{	
		public WaterMakerPage ()
		{
			InitializeComponent ();
		}
	}
}
