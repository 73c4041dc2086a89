/*
 * Code-behind for a XAML-defined list cell that only loads its markup.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class MyApplyCellView : ViewCell
	{
		public MyApplyCellView()
		{
			InitializeComponent();
		}
	}
}
