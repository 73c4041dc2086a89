/*
 * NavigationPage subclass that only passes its root page to the base constructor.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public class MyNavigationPage:NavigationPage
    {
        public MyNavigationPage(Page root)
            : base (root)
        {
        }
    }
}
