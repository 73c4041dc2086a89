/*
 * Content page whose Title and Icon are bound to the same-named properties of its BindingContext.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public class NewBaseView : ContentPage
    {
        public NewBaseView()
        {
            this.SetBinding(TitleProperty, new Binding("Title"));
            this.SetBinding(IconProperty, new Binding("Icon"));
        }
    }
}
