/*
 * Returns the User-Agent string that Android's WebView uses by default, read through the
 * application context.
 */
using Ralnerex.Core;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 设备信息：系统浏览器控件默认的 User-Agent
    /// </summary>
    public class DevInfo_Android : IDevInfo
    {
        public string GetDefaultUA()
        {
            return Android.Webkit.WebSettings.GetDefaultUserAgent(Android.App.Application.Context);
        }
    }
}
