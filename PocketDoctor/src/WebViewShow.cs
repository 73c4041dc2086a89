/*
 * Shows one of three kinds of content, chosen by the type string. "webpage" loads a URL with the
 * session token in a ContentWebView behind a loading dialog, with optional Android zoom controls;
 * "picture" shows an image fitted to the page; "stringurl" wraps HTML text in a body. Any other
 * type leaves the page without content.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 显示网页、图片或 html 内容
    /// </summary>
    public class WebViewShow : ContentPage
    {
        /// <param name="source">网址 / 图片地址 / html 内容</param>
        /// <param name="title">标题</param>
        /// <param name="type">"webpage" 网页，"picture" 图片，"stringurl" html 内容</param>
        /// <param name="zoomable">true: 护理文书、体温单等大幅页面，可缩放</param>
        public WebViewShow(string source, string title, string type, bool zoomable = false)
        {
            this.Title = title;
            switch (type)
            {
                case "webpage":
                    // Only this case shows the loading dialog, and the LoadFinished handler is
                    // what hides it.
                    UserDialogs.Instance.ShowLoading("加载中");
                    var webview = new ContentWebView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Url = source,
                        Token = AppGlobal.Token,
                    };
                    if (zoomable)
                    {
                        // These Android platform settings turn on pinch zoom and the on-screen
                        // zoom buttons.
                        Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WebView.SetEnableZoomControls(webview, true);
                        Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WebView.SetDisplayZoomControls(webview, true);
                    }
                    webview.LoadFinished += (o, e) =>
                    {
                        UserDialogs.Instance.HideLoading();
                    };
                    this.Content = webview;
                    break;
                case "picture":
                    // The string converts implicitly to an ImageSource, taken as a URI or a file.
                    this.Content = new Image { Source = source, Aspect = Aspect.AspectFit };
                    break;
                case "stringurl":
                    this.Content = new WebView
                    {
                        Source = new HtmlWebViewSource { Html = "<html><body>" + source + "</body></html>" }
                    };
                    break;
            }
        }
    }
}
