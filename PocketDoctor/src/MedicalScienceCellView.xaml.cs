/*
 * Row cell for the formula list; its layout comes entirely from XAML.
 */
using Ralnerex.Framework;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{	
	public partial class MedicalScienceCellView : ViewCell
	{	
		public MedicalScienceCellView ()
		{
			InitializeComponent ();
		}
	}
}
