/*
 * Holds a token response: access_token, token_type, expires_in and refresh_token for a successful
 * request, error and error_description for a failed one, using the OAuth 2.0 field names.
 */
namespace Ralnerex.Framework
{
    public  class TokenModel
    {
        
        public string access_token { get; set; }//访问资源的口令
        public string token_type { get; set; }// "bearer", //token类型
        /// <summary>
        /// Seconds as an int; 14399 seconds is 3 hours, 59 minutes and 59 seconds.
        /// </summary>
        public int  expires_in { get; set; }// 14399,//口令有效期，单位为秒。默认有效期为一个月
        public string refresh_token { get; set; }//刷新口令，当access_token过期后使用此口令请求可以获取到新的access_token，而无需重新登录
         
   
        public string para { get; set; }// ""     当用户退出或者修改登录密码时，此属性不为空 第一次登陆此属性为空

        public string error{ get; set; }// "invalid_grant",//错误类型
        public string error_description { get; set; }// "不正确的用户名或密码"//错误信息 
    }
}
