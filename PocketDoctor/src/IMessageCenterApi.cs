/*
 * Refit contract for one paged notice list with caller-supplied User-Agent and Authorization
 * headers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ralnerex.Framework;

namespace PocketDoctor
{
    /// <summary>
    /// The route fixes spe=1 in its template. Only type, pageindex and pagesize come from the
    /// arguments.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IMessageCenterApi
    {
        /// <summary>
        /// 1.7.3.180101(1)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        [Get("/api/Professional/ApiAffiche/GetAfficheTs/?spe=1&type={type}&pageindex={pageindex}&pagesize={pagesize}")]
        Task<dbApiMessage<List<ApiAffiche>>> GetAfficeSystem(int type, int pageindex, int pagesize, [Header("User-Agent")]string ua, [Header("Authorization")]string authorization);
    }
}
