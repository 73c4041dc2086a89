/*
 * Shows appointment statistics in a web page. The three-argument constructor first runs the
 * parameterless one, which loads the XAML and sets a white background. It then fills the
 * statistics URL template from ysdm, startDate and endDate, and makes a full-size ContentWebView
 * carrying the current token the only child of a vertical stack used as page content.
 */
using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;

namespace PocketDoctor
{
    public partial class AppointmentStatistic : ContentPage
    {
        ContentWebView webview;

        public AppointmentStatistic()
        {
            InitializeComponent();
            this.BackgroundColor = Color.White;
        }

        public AppointmentStatistic(string ysdm, string startDate, string endDate):this()
        {
            this.Title = "预约统计";
            // string.Format puts ysdm, startDate and endDate into the template's placeholders in
            // that order, and the result is appended to the host.
            string url = AppGlobal.Host + string.Format(AppGlobal.patientout_statistics, ysdm, startDate, endDate);
            webview = new ContentWebView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                LocalFile = "",
                Url = url,
                Token = AppGlobal.Token,
            };
            webview.LoadFinished += (o, e) =>
            {
            };
            StackLayout stk = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            stk.Children.Add(webview);
            this.Content = stk;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
