/*
 * Refit contract for uploads and usage logging. Both upload methods send a stream as multipart
 * form data with their naming values in the query string. Usage logging posts a body and reads the
 * reply as plain text.
 */
using System.IO;
using System.Threading.Tasks;
using Ralnerex.Framework;
using Refit;

namespace PocketDoctor
{
    /// <summary>
    /// UploadFileServer fills filename and fileurl through AliasAs into the query string and sends
    /// the stream as a part named att.txt. PostRecordLog returns the raw body string, not a parsed
    /// dbApiMessage.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IApplicationApi
    {
        //1.7.3.090701(1)
        [Multipart]
        [Post("/Api/Professional/ApiUploader/Uploadfile?filename={filename}&fileurl={fileurl}")]
        Task<dbApiMessage<bool>> UploadFileServer([AliasAs("filename")] string filename, [AliasAs("fileurl")] string fileurl,
            [AttachmentName("att.txt")]Stream stream, [Header("Authorization")]string authorization);

        /// <summary>
        /// 服务器--意见反馈图片上传
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="stream"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Post("/api/professional/ApiSuggestionOA/FileUpload?filename={filename}")]
        [Multipart]
        Task<dbApiMessage<string>> UploadFileSuggestion([AliasAs("filename")]string filename, Stream stream, [Header("Authorization")]string authorization);

        /// <summary>
        /// 模块记录
        /// </summary>
        /// <param name="moduleuse"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Post("/api/professional/ApiUsageLog/RecordLog")]
        Task<string> PostRecordLog([Body]ApiModuleUseLog moduleuse, [Header("Authorization")]string authorization);
    }
}
