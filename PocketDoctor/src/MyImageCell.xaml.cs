/*
 * Code-behind for an image cell; InitializeComponent builds its layout from XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class MyImageCell : ViewCell
    {
        public MyImageCell()
        {
            InitializeComponent();
        }
    }
}
