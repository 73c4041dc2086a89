/*
 * Code-behind for a list cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class NursePlanViewCell : ViewCell
    {
        public NursePlanViewCell()
        {
            InitializeComponent();
        }
    }
}
