/*
 * Shows a follow-up web page by loading the given address with the given token in a
 * ContentWebView, behind a loading dialog that LoadFinished closes.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 随访系统网页
    /// </summary>
    public class VisitPatientWebPage : ContentPage
    {
        public VisitPatientWebPage(string url, string token)
        {
            this.Title = "随访管理";
            UserDialogs.Instance.ShowLoading("加载中");
            // The initializer sets Url and then Token, so the load starts at Token even when the
            // token is null or empty, since any set counts.
            var webview = new ContentWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Url = url,
                Token = token,
            };
            webview.LoadFinished += (o, e) =>
            {
                UserDialogs.Instance.HideLoading();
            };
            this.Content = webview;
        }
    }
}
