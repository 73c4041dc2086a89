/*
 * Refit contract for adverse-event calls. Refit builds the implementation at runtime, so each
 * method becomes one HTTP request. Every call takes the caller's Authorization value as a request
 * header, and each result arrives wrapped in dbApiMessage<T>.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralnerex.Framework;
using Refit;

namespace PocketDoctor
{
    /// <summary>
    /// The interface-level Headers attribute adds the same fixed ClientVersion header to every
    /// request, on top of the per-call Authorization header.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IAdverseEventApi
    {
        /// <summary>
        /// 保存不良事件
        /// </summary>
        [Post("/api/professional/ApiUsageLog/RecordLog")]
        Task<dbApiMessage<int>> PostAdverseEvent([Body]ApiAdverseEvent adverseevent, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取不良事件类型
        /// </summary>
        [Get("")] //1.7.3.091402(5)
        Task<dbApiMessage<List<AdverseEventTypeEntity>>> GetAdverseTypeParent(string speid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取不良事件类型子类型
        /// </summary>
        [Get("")] //1.7.3.091402(5)
        Task<dbApiMessage<List<AdverseEventTypeEntity>>> GetAdverseTypeChild(string speid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取科室
        /// </summary>
        [Get("")] //1.7.3.091402(5)
        Task<dbApiMessage<List<AdverseEventTypeEntity>>> GetAdverseTypeDepart(string speid, [Header("Authorization")]string authorization);
    }
}
