/*
 * SQLite row for an outpatient record with an auto-incremented _id key and every other column as
 * text; ApiClinicPatient writes Sex here as "1" or "2".
 */
namespace Ralnerex.Framework
{
	/// <summary>
	/// 弹出框里的查询功能
	/// </summary>
	public class dbClinicPatient
	{
		[SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_id")]
		public int Id { get; set; }
		public string Serial { get; set; }
		public string Name { get; set; }
		public string Sex { get; set; }
		public string Birthday { get; set; }
		public string Age { get; set; }
		public string DiagnosisName { get; set; }
		/// <summary>
		/// ApiClinicPatient's parseTodb fills neither Diagnosiss nor HealthcareCost.
		/// </summary>
		public string Diagnosiss { get; set; }
		public string HealthcareCost { get; set; }
		public string ClinicNo { get; set; }
		public string Registration { get; set; }
		public string DeptName { get; set; }
		public string RegistrationDate { get; set; }
		public string RegistrationTime { get; set; }
		/// <summary>
		/// ApiClinicPatient's parseTodb does not fill RegistrationNum, and its constructor does not
		/// read it back.
		/// </summary>
		public string RegistrationNum { get; set; }
		public string Contacts { get; set; }
		public string ContactsTele { get; set; }
		public string Address { get; set; }
		public string LastVisit { get; set; }
	}
}
