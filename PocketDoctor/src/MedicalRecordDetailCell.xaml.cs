/*
 * Code-behind for a detail list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class MedicalRecordDetailCell : ViewCell
    {
        public MedicalRecordDetailCell()
        {
            InitializeComponent();
        }
    }
}
