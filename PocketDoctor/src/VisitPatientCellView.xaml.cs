/*
 * Code-behind for a list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class VisitPatientCellView : ViewCell
    {
        public VisitPatientCellView()
        {
            InitializeComponent();
        }
    }
}
