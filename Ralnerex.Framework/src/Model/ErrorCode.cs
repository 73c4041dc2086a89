/*
 * Names five integer values, 0 to 4; success is 0.
 */
namespace Ralnerex.Framework.Model
{
    /// <summary>
    /// 请求结果标志（resultFlag）
    /// </summary>
    public enum ErrorCode
    {
        success = 0,
        unauthorized = 1,
        GatewayTimeout = 2,
        Other_Exception = 3,
        General_Exception = 4
    }
}
