/*
 * Navigation page that wraps a root page with no added behaviour.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
	public class NaviBasePage:NavigationPage
	{
		public NaviBasePage(Page root) : base(root)
		{

		}
	}
}
