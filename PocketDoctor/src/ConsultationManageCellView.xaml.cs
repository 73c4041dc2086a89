/*
 * Code-behind for a list cell whose layout comes entirely from its XAML.
 */
using Xamarin.Forms;
using Ralnerex.Framework;

namespace PocketDoctor
{
	public partial class ConsultationManageCellView : ViewCell
	{
		public ConsultationManageCellView ()
		{
			InitializeComponent ();
		}
	}
}
