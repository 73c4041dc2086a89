using SQLite;

namespace Ralnerex.Framework
{
    public class dbApiMessage<T>
    {
        /// <summary>
        /// //消息内容 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// //日志信息
        /// </summary>
        public string LogMessage { get; set; }
        /// <summary>
        /// //error success
        /// </summary>
        public string MessageType { get; set; }

        public T Result { get; set; }





    }
}
