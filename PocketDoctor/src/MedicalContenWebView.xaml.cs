/*
 * Shows one medical entry as a local web page. The entity constructor titles the page with the
 * entry's name and replaces the XAML content with a web view whose file path is the entry's path
 * prefixed with "html/".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Core;

namespace PocketDoctor
{
    public partial class MedicalContenWebView : ContentPage
    {
       

        public MedicalContenWebView()
        {
            InitializeComponent();
           
        }
        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before Content is
        /// replaced.
        /// </summary>
        public MedicalContenWebView(MedicalScienceEntity entity):this()
        {
            this.Title = entity.MedicalName;
            var entity_url = entity.MedicalLocalUrl;

            var webview =new ContentWebView();
            webview.LocalFile = "html/"+entity_url;
            this.Content = webview;
        }


       
       
    }
}
