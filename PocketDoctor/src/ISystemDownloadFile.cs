namespace PocketDoctor
{
    public interface ISystemDownloadFile
    {
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="strUrl"></param>
        /// <param name="str1"></param>
        void DownloadThread(string strUrl, string str1);
    }

}
