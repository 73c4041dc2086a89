using System;
using System.Net;
using Refit;

namespace PocketDoctor
{
    /// <summary>
    /// 请求异常对应的结果标志：1未授权 2网关超时 3连接失败 4其他错误（0成功不经此处）
    /// </summary>
    public static class ApiResultFlag
    {
        public static int Of(Exception ex)
        {
            if (ex is ApiException api)
                return api.StatusCode == HttpStatusCode.Unauthorized ? 1 : api.StatusCode == HttpStatusCode.GatewayTimeout ? 2 : 4;
            return ex is WebException web && web.Status == WebExceptionStatus.ConnectFailure ? 3 : 4;
        }
    }
}
