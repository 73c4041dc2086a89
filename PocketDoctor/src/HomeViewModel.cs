/*
 * View model for the home page that exposes a list of banner image file names, holding one entry,
 * plus an ApplicationService instance.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;
namespace PocketDoctor
{
    public class HomeViewModel
    {

        public ObservableCollection<string> images
        {
            get;
            set;
        }

        public ApplicationService applicationService = new ApplicationService();

        public HomeViewModel()
        {
           

            images = new ObservableCollection<string>();
            images.Add("sy_banner.png");
           


        }



    }
}
