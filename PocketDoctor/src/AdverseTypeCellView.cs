/*
 * A list cell whose layout comes entirely from its markup, loaded by InitializeComponent.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class AdverseTypeCellView : ViewCell
	{
		public AdverseTypeCellView()
		{
			InitializeComponent();
		}
	}
}
