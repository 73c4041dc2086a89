/*
 * Item model for a received notice: title, subtitle, creation time and a read state kept as text.
 * Only the Status property raises PropertyChanged, so a bound view updates the read state only
 * when it is changed through Status. The other properties and direct writes to ReadStatus notify
 * nothing.
 */
using System.ComponentModel;



namespace PocketDoctor
{
    /// <summary>
    /// 通知接收实体模型
    /// </summary>
    public class NoticeEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 副标题内容
        /// </summary>
        public string ContentSub { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 阅读状态
        /// </summary>
        public string ReadStatus { get; set; }


        /// <summary>
        /// Reads and writes the same value as ReadStatus; the event fires only when the new value
        /// differs, so setting the same text twice raises it once.
        /// </summary>
        public string Status
        {
            get
            { 
                return ReadStatus; 

            }

            set { 

                if(ReadStatus != value)
                {
                    ReadStatus = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Status"));
                    }
                }

            }
        }

        public NoticeEntity(string Title,string ContentSub, string time, string ReadStatus)
        {
            this.Title = Title;
            this.ContentSub = ContentSub;
            this.CreateTime = time;
            // Starts the notice with the given read status through Status; no handler can be
            // attached yet during construction, so the event has no listener.
            Status = ReadStatus;
        }

        public NoticeEntity(string Title,string ContentSub, string time)
        {
            this.Title = Title;
            this.ContentSub = ContentSub;
            this.CreateTime = time;
            // Writes the backing property directly, so no PropertyChanged is raised.
            this.ReadStatus = "未读";

        }
    }
}
