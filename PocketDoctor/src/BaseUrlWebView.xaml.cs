/*
 * A WebView subclass that adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{
	public class BaseUrlWebView : Xamarin.Forms.WebView
	{
		public BaseUrlWebView ()
		{
        }
	}        
}
