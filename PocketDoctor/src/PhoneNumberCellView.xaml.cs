/*
 * List cell view whose layout is loaded from its XAML when constructed.
 */
using ModernHttpClient;
using Refit;
using System.Net.Http;
using Xamarin.Forms;
using Plugin.Connectivity;
using Ralnerex.Framework;
namespace PocketDoctor
{
	public partial class PhoneNumberCellView : ViewCell
	{
        public PhoneNumberCellView()
		{
			InitializeComponent();
		}
    }
}
