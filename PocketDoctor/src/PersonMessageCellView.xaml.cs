/*
 * List cell view whose content is defined entirely by its XAML.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class PersonMessageCellView : ViewCell
    {
        public PersonMessageCellView()
        {
            InitializeComponent();
        }
    }
}
