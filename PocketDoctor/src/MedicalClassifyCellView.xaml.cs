/*
 * List row used as the item template for the formula category list; its layout comes entirely from
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Core;
namespace PocketDoctor
{
    public partial class MedicalClassifyCellView : ViewCell
    {
        public MedicalClassifyCellView()
        {
            InitializeComponent();
        }
    }
}
