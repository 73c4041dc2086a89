/*
 * Root tab page: sets the back-button title for pages pushed from it, then adds the home,
 * contacts, person and tool tabs in that order.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class MainPage : TabbedPage
    {
        public MainPage()
        {
            NavigationPage.SetBackButtonTitle(this, "返回");

            InitializeComponent();
            //首页
            Children.Add(new HomePage());
            Children.Add(new ContactsPage());
            Children.Add(new PersonPage());
            Children.Add(new ToolPageTemp());
        }
    }
}
