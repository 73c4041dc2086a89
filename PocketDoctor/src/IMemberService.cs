/*
 * Refit contract that reads the user's page settings and updates them, each with an Authorization
 * header.
 */
using Ralnerex.Framework;
using Refit;
using System.Threading.Tasks;
using PocketDoctor;

namespace PocketDoctor
{
    /// <summary>
    /// UpdateUserPage is a GET, so the setting string travels URL-encoded in the query string, and
    /// an int comes back in dbApiMessage.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IMemberService
    {
        /// <summary>
        /// 获取用户页面
        /// </summary>
        /// <returns></returns>
        [Get("/Api/Manager/UserPage/GetUserPage")]
        Task<dbApiMessage<ApiModule>> GetUserPage([Header("Authorization")]string authorization);

        /// <summary>
        /// 修改用户页面
        /// </summary>
        /// <returns></returns>
        [Get("/Api/Manager/UserPage/UpdateUserPage?setting={setting}")]
        Task<dbApiMessage<int>> UpdateUserPage(string setting, [Header("Authorization")]string authorization);
    }

}
