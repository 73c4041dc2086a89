/*
 * SQLite row for an inpatient with an auto-incremented _id key. Unlike ApiPatient, Sex and
 * InHosDateS here are plain auto-properties, so whatever is assigned is stored unchanged: no sex
 * code translation and no date formatting run in this class.
 */
using SQLite;

namespace Ralnerex.Framework
{
	public class dbPatientIn
	{

        [SQLite.Column("_id"), SQLite.PrimaryKey, SQLite.AutoIncrement]
		public int Id { get; set; }
		public StatusType CurrentStatus
        {
            get;
            set;
        }

        public string BedNo { get; set; }

        public string RoomNo { get; set; }

        public string Birthday { get; set; }

        public string ClinicNo { get; set; }

        public string DeptCode { get; set; }

        public string DeptName { get; set; }

        public string DivisionCode { get; set; }

        public string DivisionName { get; set; }

        public string DoctorId { get; set; }

        public string DoctorName { get; set; }

        public string InHosDate { get; set; }

        /// <summary>
        /// Holds whatever string is assigned; no formatting runs here.
        /// </summary>
        public string InHosDateS { get; set; }

        public string Name { get; set; }

        public string NameSub { get; set; }

        public string OutHosDate { get; set; }

        public string PatId { get; set; }

        /// <summary>
        /// Stored as given; no code translation runs here.
        /// </summary>
        public string Sex { get; set; }

        public string MedicalId { get; set; }

        public string InNum { get; set; }

        public string CareLevel { get; set; }

        public string DietType { get; set; }

        /// <summary>
        /// DaysInHos, DaysOutHos and CstCareLevel are non-nullable ints, so missing values read as
        /// 0.
        /// </summary>
        public int DaysInHos { get; set; }

        public int DaysOutHos { get; set; }

        public int CstCareLevel { get; set; }

        public string Age { get; set; }

        public string CareName { get; set; }

        public string CureStatus { get; set; }

        public string DietName { get; set; }

        public string PatientType { get; set; }

        public string Diagnosis { get; set; }

        public string Diagnosiss { get; set; }

        /// <summary>
        /// Nullable, so an unknown balance stays null rather than 0.
        /// </summary>
        public decimal? Balance { get; set; }

        public string DrugAllergy { get; set; }
        

    }
}
