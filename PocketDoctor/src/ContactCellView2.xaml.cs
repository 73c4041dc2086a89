/*
 * Code-behind for a contact list cell that sizes its phone image by platform after loading the
 * XAML layout.
 */
using Ralnerex.Framework;
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class ContactCellView2 : ViewCell
    {
        public ContactCellView2()
        {
            InitializeComponent();
            // OnPlatform takes the iOS, Android and Windows Phone values in that order, so iOS
            // gets 35 and the other two get 45.
            imgphone.ImageHeightRequest = Xamarin.Forms.Device.OnPlatform(35, 45, 45);
            imgphone.ImageWidthRequest = Xamarin.Forms.Device.OnPlatform(35, 45, 45);
        }
    }
}
