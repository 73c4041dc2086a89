namespace PocketDoctor
{
    /// <summary>
    /// 微信SDK  里面只有login为service服务的，其他均为app中的根据实际情况而定
    /// </summary>
    public interface IWeiXinService
    {
        /// <summary>
        /// 微信登陆
        /// </summary>
        void WeiXinLogin();
    }
}
