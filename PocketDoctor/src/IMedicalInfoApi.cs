/*
 * Refit contract for news reads that declare no Authorization parameter.
 */
using Ralnerex.Framework;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PocketDoctor
{
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IMedicalInfoApi
    {
        /// <summary>
        /// 医疗资讯 1.7.3.090301(1)
        /// </summary>
        [Get("/api/pub/pubnews/GetPubRssNews?page={page}&pagesize={pagesize}")]
        Task<List<ApiMedicalInfo>> GetMedicalInfo(int page, int pagesize);

        /// <summary>
        /// Sends the url argument as a URL-encoded query value and returns a
        /// MedicalInfoDetailEntity directly, without a wrapper.
        /// </summary>
        [Get("/api/pub/PubNews/GetText?url={url}")]
        Task<MedicalInfoDetailEntity> GetMedicalText(string url);

    }
}
