/*
 * Carries one feedback message with its reply state, sender, target user and department, and
 * creation and reply times; it is built either empty and then filled, or fully through the
 * eleven-argument constructor.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiSuggestion
    {
        /// <summary>
        ///  反馈意见更多数据 他人反馈意见 提交反馈意见时会用到
        /// </summary>

        public ApiSuggestion() { }//主要提交反馈意见时会用到

        /// <summary>
        /// Arguments map in order to the properties and nothing is validated. Both times are
        /// non-nullable, so a caller must pass some ReplyDateTime even when there is no reply yet.
        /// </summary>
        public ApiSuggestion(int id, int memberid, int msgtype, string title, string content, string reply, bool isreply, int touser, int todepart, DateTime createtime, DateTime replydatetime)
        {
            this.Id = id;
            this.MemberId = memberid;
            this.MsgType = msgtype;
            this.Title = title;
            this.Content = content;
            this.Reply = reply;
            this.IsReply = isreply;
            this.ToUser = touser;
            this.ToDepart = todepart;
            this.CreateDateTime = createtime;
            this.ReplyDateTime = replydatetime;
        }

        public int Id { get; set; }

        public int MemberId { get; set; }

        public int MsgType { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Reply and IsReply are set independently; nothing here keeps them consistent.
        /// </summary>
        public string Reply { get; set; }

        /// <summary>
        /// Defaults to false when built through the empty constructor.
        /// </summary>
        public Boolean IsReply { get; set; }

        public int ToUser { get; set; }

        public int ToDepart { get; set; }

        /// <summary>
        /// Left unset through the empty constructor, both times read as DateTime.MinValue.
        /// </summary>
        public DateTime CreateDateTime { get; set; }

        public DateTime ReplyDateTime { get; set; }

    }
}
