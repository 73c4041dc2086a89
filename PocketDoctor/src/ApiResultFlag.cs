/*
 * Turns a failed request's exception into an int flag. A Refit ApiException maps by status, 401 to
 * unauthorized and 504 to GatewayTimeout, and any other status such as 500 maps to
 * General_Exception. A WebException with ConnectFailure maps to Other_Exception, and every other
 * exception maps to General_Exception.
 */
using System;
using System.Net;
using Refit;
using Ralnerex.Framework.Model;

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
                return api.StatusCode == HttpStatusCode.Unauthorized ? (int)ErrorCode.unauthorized : api.StatusCode == HttpStatusCode.GatewayTimeout ? (int)ErrorCode.GatewayTimeout : (int)ErrorCode.General_Exception;
            return ex is WebException web && web.Status == WebExceptionStatus.ConnectFailure ? (int)ErrorCode.Other_Exception : (int)ErrorCode.General_Exception;
        }
    }
}
