/*
 * Refit contract for token login and a two-call password reset. None of these calls takes an
 * Authorization header.
 */
using Ralnerex.Framework;
using Refit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PocketDoctor
{
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IOAuth20Api
    {
        /// <summary>
        /// Login sends the dictionary as a form-url-encoded body rather than JSON. It reads the
        /// reply directly as a TokenModel, not through dbApiMessage.
        /// </summary>
        [Post("/ProfessionalWeb/oauth20/token")]
        Task<TokenModel> Login([Body(BodySerializationMethod.UrlEncoded)] Dictionary<string, Object> data);

        /// <summary>
        /// 忘记密码第一步【//1.7.3.090201(1)】
        /// </summary>
        [Get("/api/Professional/ApiAccount/ForgetPasswordValid?username={username}&flag={flag}")]
        Task<dbApiMessage<string>> ForgetPasswordValid(string username, bool flag);

        /// <summary>
        /// 忘记密码第二步【//1.7.3.090202(1)】
        /// </summary>
        [Get("/api/Professional/ApiAccount/ForgetPasswordReset?username={username}&valid={valid}&password={password}")]
        Task<dbApiMessage<string>> ForgetPasswordReset(string username, string valid, string password);
    }
}
