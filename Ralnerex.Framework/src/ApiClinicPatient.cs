/*
 * Converts an outpatient record between the SQLite row dbClinicPatient and this display form. The
 * constructor copies fields from the row unchanged, the Sex getter turns the stored code into
 * display text when read, and parseTodb builds a new row and turns that text back into a code.
 */
namespace Ralnerex.Framework
{
	public class ApiClinicPatient
	{
        public ApiClinicPatient() { }
        /// <summary>
        /// p must not be null. Sex is stored exactly as given; translation happens only when the
        /// getter is read.
        /// </summary>
        public ApiClinicPatient(dbClinicPatient p) {
            Serial = p.Serial;
            Name = p.Name;
            Sex = p.Sex;
            Birthday = p.Birthday;
            Age = p.Age;
            DiagnosisName = p.DiagnosisName;
            ClinicNo = p.ClinicNo;
            Registration = p.Registration;
            DeptName = p.DeptName;
            RegistrationDate = p.RegistrationDate;
            RegistrationTime = p.RegistrationTime;
            Contacts = p.Contacts;
            ContactsTele = p.ContactsTele;
            Address = p.Address;
            LastVisit = p.LastVisit;
        }

        /// <summary>
        /// Returns a new row with Id unset. Example: stored "1" reads as "男" and is written back as
        /// "1"; stored "0" or null reads as "女" and is written back as "2".
        /// </summary>
        public dbClinicPatient parseTodb() {
            return new dbClinicPatient()
            {
                Serial = Serial,
                Name = Name,
                Sex = Sex == "男" ? "1" : "2",
                Birthday = Birthday,
                Age = Age,
                DiagnosisName = DiagnosisName,
                ClinicNo = ClinicNo,
                Registration = Registration,
                DeptName = DeptName,
                RegistrationDate = RegistrationDate,
                RegistrationTime = RegistrationTime,
                Contacts = Contacts,
                ContactsTele = ContactsTele,
                Address = Address,
                LastVisit = LastVisit
            };
        }
        
        public string Serial { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Accepts either form: "1" or "男" reads as "男", and any other value, including null, reads
        /// as "女".
        /// </summary>
        public string Sex { get { if (sex == "1" || sex == "男") { return "男"; } else { return "女"; } } set { sex = value; } }
        public string Birthday { get; set; }
        public string Age { get; set; }
        public string DiagnosisName { get; set; }
        public string ClinicNo { get; set; }
        public string Registration { get; set; }
        public string DeptName { get; set; }
        public string RegistrationDate { get; set; }
        public string RegistrationTime { get; set; }
        public string RegistrationNum { get; set; }
        public string Contacts { get; set; }
        public string ContactsTele { get; set; }
        public string Address { get; set; }
        public string LastVisit { get; set; }
        /// <summary>
        /// Backing field that keeps the value exactly as assigned; only the getter normalizes it.
        /// </summary>
        private string sex;


	}
}
