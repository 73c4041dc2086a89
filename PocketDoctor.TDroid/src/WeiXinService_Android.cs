/*
 * Answers WeiXinLogin by writing one info line to the Android log, with no sign-in and no result.
 */
using Android.Util;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 微信登录：这里没有微信，登录不了，只记一行日志
    /// </summary>
    public class WeiXinService_Android : IWeiXinService
    {
        public void WeiXinLogin()
        {
            Log.Info("WeiXinService", "no WeChat on this device: not signed in");
        }
    }
}
