/*
 * Wraps one notice from the API for display. The constructor copies the title, HTML contents,
 * category and time, formats the time as yyyy/MM/dd HH:mm (an empty string when absent), and
 * replaces a null attachment list with an empty one. Only color raises PropertyChanged, so a bound
 * title recolours when a notice is marked read; the other properties never notify.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Ralnerex.Framework;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 院内通知实体
    /// </summary>
    public class AfficheEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 内容(html)
        /// </summary>
        public string Contents { get; set; }
        /// <summary>
        /// 通知类别
        /// </summary>
        public string SType { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime? CreateTime { get; set; }
        /// <summary>
        /// 发布时间(显示)
        /// </summary>
        public string CreateTimee { get; set; }
        /// <summary>
        /// 附件
        /// </summary>
        public List<ApiAttachment> listattchs { get; set; }

        /// <summary>
        /// Black by default, so every new entry shows as unread until color is set.
        /// </summary>
        Color _color = Color.Black;
        /// <summary>
        /// 标题颜色：未读黑色，已读（本地阅读记录）3F48CC
        /// </summary>
        public Color color
        {
            get { return _color; }
            set
            {
                _color = value;
                // With no subscribers the event is null, and the setter just stores the value.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("color"));
            }
        }

        public AfficheEntity(ApiAffiche entity)
        {
            Title = entity.Title;
            Contents = entity.Contents;
            SType = entity.SType;
            CreateTime = entity.CreateTime;
            CreateTimee = entity.CreateTime.HasValue ? entity.CreateTime.Value.ToString("yyyy/MM/dd HH:mm") : "";
            // Never null after construction, so bindings and loops can enumerate it without
            // checking.
            listattchs = entity.listattchs ?? new List<ApiAttachment>();
        }
    }
}
