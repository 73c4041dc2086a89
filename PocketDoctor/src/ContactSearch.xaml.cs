/*
 * Code-behind for two contact search cell views; each constructor only loads its XAML layout.
 */
using Ralnerex.Framework;
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class ContactSearchCellView1 : ViewCell
    {
        public ContactSearchCellView1()
        {
            InitializeComponent();
        }
    }
    public partial class ContactSearchCellView2 : ViewCell
    {
        public ContactSearchCellView2()
        {
            InitializeComponent();
        }
    }
}
