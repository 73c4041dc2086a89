/*
 * Content page that reports which switch button was tapped by raising switchevent with the
 * button's text.
 */
using System;
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class MyContentPage:ContentPage
    {
        public MyContentPage()
        {
            InitializeComponent();

        }
        StackLayout lay_parent;
        StackLayout lay_title;
        public event switchdelegate switchevent;
        private void switchClick(object sender, EventArgs e)
        {
            // The handler must be attached only to Button controls; any other sender makes this
            // cast throw.
            var str = ((Button)sender).Text;
            // With no subscribers the tap is ignored.
            if (switchevent != null)
            {
                switchevent.Invoke(str);
            }
        }
        public delegate void switchdelegate(string title);
    }
}
