/*
 * Refit contract for two parallel feedback-style record sets. One set lives under ApiSuggestion
 * and works on ApiSuggestion. The other lives under ApiSuggestionOA and works on ApiEmployTrain.
 * Each set has a paged list, an add and an update, and each of those calls takes an Authorization
 * header. A separate multipart method uploads a single stream.
 */
using Ralnerex.Framework;
using Refit;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using ModernHttpClient;
using System.IO;

namespace PocketDoctor
{
    /// <summary>
    /// List calls map page and pagesize straight into the query string, and add and update calls
    /// send the entity as the body, returning an int inside dbApiMessage. UploadSignleFile returns
    /// the raw HttpResponseMessage, so Refit raises no ApiException on a failing status and the
    /// caller must check it. It also declares no Authorization parameter; only the interface's
    /// ClientVersion header is sent.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IEmployTrainApi
    {
        /// <summary>
        /// 获取列表【//1.7.3.090501(1)】
        /// </summary>
        [Get("/api/Professional/ApiSuggestion/ListMySuggestion?page={page}&pagesize={pagesize}")]
        Task<dbApiMessage<List<ApiSuggestion>>> GetSuggestion(int page, int pagesize, [Header("Authorization")]string authorization);

        /// <summary>
        /// 添加新意见反馈【//1.7.3.090502(1)】
        /// </summary>
        [Post("/api/Professional/ApiSuggestion/AddNewSuggestion")]
        Task<dbApiMessage<int>> AddNewSuggestion([Body]ApiSuggestion suggestion, [Header("Authorization")]string authorization);

        /// <summary>
        /// 更新【//1.7.3.090502(2)】
        /// </summary>
        [Post("/api/Professional/ApiSuggestion/UpdateSuggestion")]
        Task<dbApiMessage<int>> UpdateSuggestion([Body]ApiSuggestion suggestion, [Header("Authorization")]string authorization);


        //1.7.3.090501(1)
        [Get("/api/professional/ApiSuggestionOA/ListMySuggestion?page={page}&pagesize={pagesize}")]
        Task<dbApiMessage<List<ApiEmployTrain>>> GetEmployTrain(int page, int pagesize, [Header("Authorization")]string authorization);

        /// <summary>
        /// 添加新意见反馈
        /// </summary>
        [Post("/api/professional/ApiSuggestionOA/AddNewSuggestion")]
        Task<dbApiMessage<int>> AddEmployTrain([Body]ApiEmployTrain employtrain, [Header("Authorization")]string authorization);

        /// <summary>
        /// 更新
        /// </summary>
        [Post("/api/professional/ApiSuggestionOA/UpdateSuggestion")]
        Task<dbApiMessage<int>> UpdateEmployTrain([Body]ApiEmployTrain employtrain, [Header("Authorization")]string authorization);

        /// <summary>
        /// 服务器--意见反馈图片上传
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        [Post("/api/professional/ApiSuggestionOA/UploadFileSuggestion")]
        [Multipart]
        Task<HttpResponseMessage> UploadSignleFile(Stream stream, string filename);
    }
}
