/*
 * Page class whose constructor is empty, so it builds no content.
 */
using Xamarin.Forms;


namespace PocketDoctor
{
    public partial class Reservation : ContentPage
    {
        public Reservation()
        {
        }
    }
}
