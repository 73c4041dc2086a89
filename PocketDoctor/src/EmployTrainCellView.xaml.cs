/*
 * Code-behind for a list cell whose constructor loads the cell's XAML-defined layout.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class EmployTrainCellView : ViewCell
    {
        public EmployTrainCellView()
        {
            InitializeComponent();
        }
    }
}
