/*
 * Report entry from an observation list: number, name, time, patient class, integer Flag and
 * IsDanger markers, plus sqdh and studyUID strings.
 */
namespace Ralnerex.Framework
{
    public class ApiClinicObservation
    {
        public string ReportNum { get; set; }

        public string ReportName { get; set; }

        public string Mzh { get; set; }

        public string ReportTime { get; set; }

        public string PatientClass { get; set; }

        public int Flag { get; set; }

        public int IsDanger { get; set; }

        public string sqdh { get; set; }

        public string studyUID { get; set; }
    }
}
