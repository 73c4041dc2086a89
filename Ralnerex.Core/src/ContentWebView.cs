/*
 * Web view that fetches its own page: once both Url and Token have been set, it downloads the page
 * with HttpClient, adding the token as the Authorization header and, when FakeWeChat is on, a
 * WeChat User-Agent, then shows the text as HTML. LocalFile and HtmlStr set Source directly and
 * skip the download. Each Source change raises LoadFinished on the main thread, and the page
 * classes use that to close their loading dialogs.
 */
using System;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;

namespace Ralnerex.Core
{
    /// <summary>
    /// 网页控件：Url 由控件自己带 Token（Authorization）请求，FakeWeChat 时以微信的 User-Agent 请求；
    /// LocalFile 打开随包的本地网页，HtmlStr 直接显示网页内容。每次显示新内容后触发 LoadFinished。
    /// </summary>
    public class ContentWebView : WebView
    {
        const string WeChatUserAgent = "Mozilla/5.0 (Linux; Android 7.0; Mobile) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/57.0.2987.132 Mobile Safari/537.36 MicroMessenger/6.6.7.1321 NetType/WIFI Language/zh_CN";

        string url;
        string token;
        /// <summary>
        /// Records that Token has been set, even to null or empty, so an empty token still lets the
        /// load run.
        /// </summary>
        bool hasToken;
        string localFile;

        public event EventHandler LoadFinished;

        /// <summary>
        /// 页面地址；调用方在同一处设置 Url 与 Token（先后不定），两者都已设置时开始加载
        /// </summary>
        public string Url
        {
            get { return url; }
            // Each set tries to load; it does nothing until Token has also been set.
            set { url = value; Load(); }
        }

        public string Token
        {
            get { return token; }
            // Setting Token again reloads the current Url.
            set { token = value; hasToken = true; Load(); }
        }

        /// <summary>
        /// Read only when a load starts, so it must be set before whichever of Url or Token is set
        /// last.
        /// </summary>
        public bool FakeWeChat { get; set; }

        public string LocalFile
        {
            get { return localFile; }
            set
            {
                localFile = value;
                // A null or empty value leaves the current Source unchanged.
                if (!string.IsNullOrEmpty(value))
                    Source = new UrlWebViewSource { Url = "file:///android_asset/" + value };
            }
        }

        public string HtmlStr
        {
            // Write-only; the HTML is displayed without any download or headers.
            set { Source = new HtmlWebViewSource { Html = value }; }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Fires on every Source assignment, as soon as it is assigned, not when the page
            // finishes rendering.
            if (propertyName == SourceProperty.PropertyName)
                Device.BeginInvokeOnMainThread(() => LoadFinished?.Invoke(this, EventArgs.Empty));
        }

        async void Load()
        {
            if (string.IsNullOrEmpty(url) || !hasToken)
                return;
            // Captured so the result can be checked against Url after the awaits.
            string address = url;
            string html;
            try
            {
                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Get, address))
                {
                    // An empty token sends no Authorization header.
                    if (!string.IsNullOrEmpty(token))
                        request.Headers.TryAddWithoutValidation("Authorization", token);
                    if (FakeWeChat)
                        request.Headers.TryAddWithoutValidation("User-Agent", WeChatUserAgent);
                    var response = await client.SendAsync(request);
                    html = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown as a page with the exception message HTML-encoded.
                html = "<html><body>网页加载失败：" + WebUtility.HtmlEncode(ex.Message) + "</body></html>";
            }
            // With BaseUrl set to the page address, relative links and resources resolve against
            // it.
            if (address == url) // a later Url has its own load; drop this stale page
                Device.BeginInvokeOnMainThread(() => Source = new HtmlWebViewSource { Html = html, BaseUrl = address });
        }
    }
}
