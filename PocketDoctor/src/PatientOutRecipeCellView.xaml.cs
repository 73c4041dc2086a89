/*
 * Row cell for prescription lists; its layout comes entirely from XAML.
 */
using Xamarin.Forms;
namespace PocketDoctor
{	
	public partial class PatientOutRecipeCellView : ViewCell
	{	
		public PatientOutRecipeCellView ()
		{
			InitializeComponent ();
		}
	}
}
