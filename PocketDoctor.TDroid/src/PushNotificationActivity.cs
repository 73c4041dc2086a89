/*
 * Activity that shows the backend's message page in a WebView, with the address built from
 * AppGlobal.Host plus a fixed relative path, and sends the user to MainActivity when Back is
 * pressed.
 */
using Android.App;
using Android.OS;
using Android.Content;

using Xamarin.Forms;
using Android.Webkit;
using WebView = Android.Webkit.WebView;
using Android.Widget;


namespace PocketDoctor.TDroid
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "医院员工", NoHistory = true)]
    public class PushNotificationActivity : Activity
    {
        private string Host = AppGlobal.Host;
        private string person_url = "/ProfessionalWeb/Message/Index";
        TextView titleTv;
        WebView wv;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_pushnotification);
            titleTv = (TextView)FindViewById(Resource.Id.text_view1);
            wv = (WebView)FindViewById(Resource.Id.webview);

            wv.SetWebViewClient(new MyWebClient());
            wv.Settings.JavaScriptEnabled = true;
            wv.LoadUrl(Host + person_url);
        }

        public override void OnBackPressed()
        {
            // Back opens MainActivity explicitly instead of returning to whatever screen was
            // below.
            this.StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
