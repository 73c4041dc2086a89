using Android.Webkit;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 推送消息页的网页客户端：设置之后，网页里的链接在本页打开，而不交给浏览器
    /// </summary>
    public class MyWebClient : WebViewClient
    {
    }
}
