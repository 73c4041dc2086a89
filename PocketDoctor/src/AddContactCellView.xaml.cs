/*
 * Code-behind for a list cell whose layout InitializeComponent loads from its XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class AddContactCellView : ViewCell
    {
        public AddContactCellView()
        {
            InitializeComponent();
        }
    }
}
