/*
 * Flat record of one consultation: number, application content, goal, status, and the patient's
 * details in properties prefixed patientinfo_, all as strings.
 */
namespace Ralnerex.Framework
{
    public class ApiConsultationDetail
    {
        public ApiConsultationDetail()
        {
        }

        public string applycontent { get; set; }

        public string conno { get; set; }

        public string consugoal { get; set; }

        public string patientinfo_bedno { get; set; }

        public string patientinfo_name { get; set; }

        public string patientinfo_zd { get; set; }

        public string patientinfo_zyh { get; set; }

        public string consultation_status { get; set; }
    }
}
