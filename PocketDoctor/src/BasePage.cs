/*
 * Empty ContentPage subclass with no behavior of its own.
 */
using Xamarin.Forms;

namespace PocketDoctor
{
    public class BasePage : ContentPage
    {
        public BasePage()
        {
        }
    }
}
