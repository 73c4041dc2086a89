/*
 * Holds an adverse event type's id and its display text, set directly or through the two-argument
 * constructor.
 */
using System;

namespace PocketDoctor
{
	public class AdverseEventTypeEntity
	{
		public String TypeId { get; set; }
		public String TypeContent { get; set; }

		public AdverseEventTypeEntity()
		{
		}
		public AdverseEventTypeEntity(String typeid, String typecontent)
		{
			TypeId = typeid;
			TypeContent = typecontent;
		}
	}
}
