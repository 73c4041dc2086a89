/*
 * Code-behind for a group list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class ContactGroupCellView : ViewCell
    {
        public ContactGroupCellView()
        {
            InitializeComponent();
        }
    }
}
