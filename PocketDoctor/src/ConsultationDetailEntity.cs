/*
 * Builds a display model for one consultation from an ApiConsultationDetail by copying its fields
 * and deriving two display-only values: a shortened request text for list rows and a label for the
 * status code.
 */
using System;
using Ralnerex.Framework;

namespace PocketDoctor
{
	public class ConsultationDetailEntity
	{
		public string Applycontent { get; set; }
		public string ApplycontentSub { get; set; }
		public string Conno { get; set; }
		public string Consugoal { get; set; }
		public string Patientinfo_bedno { get; set; }
		public string Patientinfo_name { get; set; }
		public string Patientinfo_zd { get; set; }
		public string Patientinfo_zyh { get; set; }
		public string Consultation_status { get; set; }
		public string Consultation_Status { get; set; }

		public ConsultationDetailEntity () {}

		public ConsultationDetailEntity (ApiConsultationDetail entity)
		{
			Applycontent = entity.applycontent;
			// Text longer than 35 characters is cut to its first 35 plus "...", so a 50-character
			// request shows as 38 characters; null or shorter text is kept unchanged.
			if (entity.applycontent != null && entity.applycontent.Length > 35)
			{
				ApplycontentSub = entity.applycontent.Substring (0, 35) + "...";
			}
			else 
			{
				ApplycontentSub = entity.applycontent;
			}
			Conno = entity.conno;
			Consugoal = entity.consugoal;
			Patientinfo_bedno = entity.patientinfo_bedno;
			Patientinfo_name = entity.patientinfo_name;
			Patientinfo_zd = entity.patientinfo_zd;
			Patientinfo_zyh = entity.patientinfo_zyh;
			Consultation_status = entity.consultation_status;

			// Code "1" gives the 平诊 label and "2" the 急诊 label; any other non-empty code leaves
			// Consultation_Status null, while a null or empty code gives an empty string.
			if(!string.IsNullOrEmpty(entity.consultation_status))
			{
				if (entity.consultation_status.Equals("1"))
				{
					Consultation_Status = "平诊";
				}
				else if (entity.consultation_status.Equals("2"))
				{
					Consultation_Status = "急诊";
				}
			}
			else 
			{
				Consultation_Status = "";
			}
		}
	}
}
