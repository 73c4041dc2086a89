/*
 * An adverse event's id, as a string, and the report's fields as the report form fills them in.
 */
namespace Ralnerex.Framework
{
    public class ApiAdverseEvent 
    {
        public string EventID { get; set; }
        public string EventType { get; set; }
        public string ClinicNo { get; set; }
        public string PatientId { get; set; }
        public string Reporter { get; set; }
        public System.DateTime EventTime { get; set; }
        public string Depart { get; set; }
        public string Place { get; set; }
        public string Detail { get; set; }
    }
}
