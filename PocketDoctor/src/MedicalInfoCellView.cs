/*
 * A list cell whose layout InitializeComponent builds from paired markup.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class MedicalInfoCellView : ViewCell
    {
		
        public MedicalInfoCellView()
        {
            this.InitializeComponent();
        }
    }
}
