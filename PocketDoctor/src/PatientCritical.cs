/*
 * Hosts the critical-value web pages in a ContentWebView loaded from AppGlobal.Host plus
 * AppGlobal.WJZ with the session token and the WeChat user agent, behind a loading dialog.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 危急值管理
    /// </summary>
    public class PatientCritical : ContentPage
    {
        ContentWebView webviewCritical;

        public PatientCritical()
        {
            this.Title = "危急值管理";
            webviewCritical = new ContentWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // "返回" steps back through the web view's history; it does not leave the page.
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "返回",
                Command = new Command(() => webviewCritical.GoBack())
            });

            // Shown before the load starts; the LoadFinished handler hides it.
            UserDialogs.Instance.ShowLoading("加载中");
            webviewCritical.Url = AppGlobal.Host + AppGlobal.WJZ;
            // Set before Token because setting Url alone does not load; the Token setter starts
            // the request, which then reads FakeWeChat.
            webviewCritical.FakeWeChat = true;
            webviewCritical.Token = AppGlobal.Token;
            webviewCritical.LoadFinished += (o, e) =>
            {
                UserDialogs.Instance.HideLoading();
            };
            this.Content = webviewCritical;
        }
    }
}
