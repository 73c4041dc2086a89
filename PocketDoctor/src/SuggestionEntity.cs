/*
 * Turns an ApiSuggestion into a display record. It copies the raw fields and adds a type label, a
 * shortened content preview, a reply status label and timestamps formatted as text.
 */
using System;
using Ralnerex.Framework;

namespace PocketDoctor
{
	public class SuggestionEntity
	{
		public int Id { get; set; }

		public int MemberId { get; set; }

		public int MsgType { get; set; }

		public string Type { get; set; }

		public string Title { get; set; }

		public string Content { get; set; }

		public string ContentSub { get; set; }

		public string Reply { get; set; }

		public bool IsReply { get; set; }

		public string ReplyStatus { get; set; }

		public int ToUser { get; set; }

		public int ToDepart { get; set; }

		public DateTime CreateDateTime { get; set; }

		public string CreateDateTimee { get; set; }

		public DateTime ReplyDateTime { get; set; }

		public string ReplyDateTimee { get; set; }

		public SuggestionEntity()
		{

		}

		public SuggestionEntity(ApiSuggestion entity)
		{
			this.Id = entity.Id;
			this.MemberId = entity.MemberId;
			this.MsgType = entity.MsgType;
			// Only MsgType 1 and 2 get a label; any other value leaves Type null.
			switch (this.MsgType)
			{
				case 1:
					this.Type = "问题";
					break;
				case 2:
					this.Type = "建议";
					break;
			}
			this.Title = entity.Title;
			this.Content = entity.Content;
			this.ContentSub = entity.Content;
			// Content longer than 35 characters is cut to its first 35 plus "...", so 40
			// characters become 38. Content of 35 or fewer characters, empty or null is left
			// unchanged.
			if (!string.IsNullOrEmpty(this.ContentSub) && this.ContentSub.Length > 35)
			{
				this.ContentSub = this.ContentSub.Substring(0, 35) + "...";
			}
			this.Reply = entity.Reply;
			this.IsReply = entity.IsReply;
			if (this.IsReply)
			{
				this.ReplyStatus = "已回复";
			}
			else
			{
				this.ReplyStatus = "未回复";
			}
			this.ToUser = entity.ToUser;
			this.ToDepart = entity.ToDepart;
			this.CreateDateTime = entity.CreateDateTime;
			this.CreateDateTimee = this.CreateDateTime.ToString("yyyy/MM/dd HH:mm:ss");
			this.ReplyDateTime = entity.ReplyDateTime;
			// An item with no reply gets an empty reply-time string, and ReplyDateTime is not
			// formatted.
			if (this.IsReply)
			{
				this.ReplyDateTimee = this.ReplyDateTime.ToString("yyyy/MM/dd HH:mm:ss");
			}
			else
			{
				this.ReplyDateTimee = "";
			}
		}
	}
}
