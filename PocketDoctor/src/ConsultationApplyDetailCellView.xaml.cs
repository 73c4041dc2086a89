/*
 * Code-behind for a detail list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class ConsultationApplyDetailCellView : ViewCell
    {
        public ConsultationApplyDetailCellView()
        {
            InitializeComponent();
        }
    }
}
