/*
 * Code-behind for a navigation cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class NavCellView : ViewCell
    {
        public NavCellView()
        {
            InitializeComponent();
        }
    }
}
