/*
 * Builds a display model for one medical news item from ApiMedicalInfo, copying its fields and
 * adding DescSub, a shortened description for list rows.
 */
using System;
using Ralnerex.Framework;

namespace PocketDoctor
{
	public class MedicalInfoEntityy
	{

		public int Id { get; set; }
		public int SourceId { get; set; }
		public DateTime CreateDateTime { get; set; }
		public string Title { get; set; }
		public string Link { get; set; }
		public string Desc { get; set; }
		public string DescSub { get; set; }
		public DateTime PubDate { get; set; }

		public MedicalInfoEntityy () {}

		public MedicalInfoEntityy (Ralnerex.Framework.ApiMedicalInfo entity)
		{
			Id = entity.Id;
			SourceId = entity.SourceId;
			CreateDateTime = entity.CreateDateTime;
			Title = entity.Title;
			Link = entity.Link;
			Desc = entity.Desc;
			// A description over 35 characters keeps its first 35 plus "...", so 40 characters
			// become 38; null, empty or shorter text is copied unchanged.
			if (!string.IsNullOrEmpty (entity.Desc) && entity.Desc.Length > 35)
			{
				DescSub = entity.Desc.Substring (0, 35) + "...";
			}
			else 
			{
				DescSub = entity.Desc;
			}
			PubDate = entity.PubDate;

		}
	}
}
