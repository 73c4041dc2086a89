using System.Collections.Generic;
using System.IO;

namespace PocketDoctor
{
    /// <summary>
    /// 工作文件类  放置各平台公用的文件方法
    /// </summary>
    public interface IUtilFile
    {
        /// <summary>
        /// 获取应用程序存放Log的文件地址
        /// </summary>
        string GetLogFilePath();

        /// <summary>
        /// 获取应用程序存放图片的文件地址
        /// </summary>
        List<string> GetFileList();

        /// <summary>
        /// 获取文件的临时stream 用于上传文件
        /// </summary>
        Stream GetFileStream(string filepath);

        /// <summary>
        /// 删除本地文件
        /// </summary>
        bool DeleteFile(string filepath);

        /// <summary>
        /// 重命名文件名称
        /// </summary>
        string RenameFileName(string filepath);

        /// <summary>
        /// 删除压缩图片
        /// </summary>
        void DeleteAllUploadFile();
    }
}
