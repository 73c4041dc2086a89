/*
 * Code-behind for a header cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class HeaderCell : ViewCell
    {
        public HeaderCell()
        {
            InitializeComponent();
        }
    }
}
