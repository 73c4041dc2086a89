/*
 * Code-behind for a parent list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class PatientInRecordParentCellView : ViewCell
    {
        public PatientInRecordParentCellView()
        {
            InitializeComponent();
        }
    }
}
