/*
 * Code-behind for a child list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class PatientInRecordChildCellView : ViewCell
    {
        public PatientInRecordChildCellView()
        {
            InitializeComponent();
        }
    }
}
