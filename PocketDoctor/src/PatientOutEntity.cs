/*
 * Holds one outpatient record in display form, built either from an API patient or from a stored
 * dbClinicPatient. The API constructor derives display values: a shortened diagnosis, a dashed
 * registration date, a colon-separated time and a colour for the sex. The db constructor copies
 * these stored values back without reformatting them. parseTodb writes the record out for storage,
 * which closes the round trip.
 */
using System;
using Ralnerex.Framework;
using Xamarin.Forms;
using System.Globalization;


namespace PocketDoctor
{
    public class PatientOutEntity
    {
        public PatientOutEntity()
        {
        }
        string type;
        public string CareType
        {
            get { return type; }
            set
            {
                type  =value= "门诊";
            }
        }
        public Color color { get; set; }
        public string Name { get; set; }
        public string Sex { get; set; }
        public Color SexColor { get; set; }
        public string Birthday { get; set; }
        public string Age { get; set; }
        public string Serial { get; set; }
        public string DiagnosisName { get; set; }
        public string Diagnosiss { get; set; }
        public string Registration { get; set; }
        public string DeptName { get; set; }
        public string RegistrationDate { get; set; }
        public string RegistrationDatee { get; set; }
        public string RegistrationTime { get; set; }
        public string RegistrationNum { get; set; }
        public string ClinicNo { get; set; }
        public string Contacts { get; set; }
        public string ContactsTele { get; set; }
        public string Address { get; set; }
        public string LastVisit { get; set; }
        public PatientOutEntity(ApiClinicPatient clinicPatient)
        {
            color = Color.Default;
            Name = clinicPatient.Name;
            Sex = clinicPatient.Sex;
            // Only a Sex exactly equal to the compared literal gets black; a null, empty or any
            // other value gets TheColor.WomenColor.
            if (!string.IsNullOrEmpty(clinicPatient.Sex) && clinicPatient.Sex.Equals("男"))
            {
                SexColor = Color.Black;
            }
            else
            {
                SexColor = TheColor.WomenColor;
            }
            Birthday = clinicPatient.Birthday;
            Age = clinicPatient.Age;
            DiagnosisName = clinicPatient.DiagnosisName;
            // Names longer than 7 characters become their first 6 plus "..": an 8-character name
            // shows as 6 characters and "..". A name of exactly 7 characters is kept whole.
            if (!string.IsNullOrEmpty(clinicPatient.DiagnosisName) && clinicPatient.DiagnosisName.Length > 7)
            {
                Diagnosiss = clinicPatient.DiagnosisName.Substring(0, 6)+"..";
            }
            else
            {
                Diagnosiss = clinicPatient.DiagnosisName;
            }
            Serial = clinicPatient.Serial;
            Registration = clinicPatient.Registration;
            DeptName = clinicPatient.DeptName;
            RegistrationDate = clinicPatient.RegistrationDate;
            if (!string.IsNullOrEmpty(RegistrationDate))
            {
                 // ParseExact throws if the text is not eight digits in yyyyMMdd order.
                 // RegistrationDatee is set only here and stays null when RegistrationDate is
                 // empty.
                 DateTime dd = DateTime.ParseExact(RegistrationDate, "yyyyMMdd", CultureInfo.CurrentCulture);
                RegistrationDatee = dd.ToString("yyyy-MM-dd");
            }
            RegistrationTime = clinicPatient.RegistrationTime;
            if (!string.IsNullOrEmpty(RegistrationTime) && RegistrationTime.Length > 5)
            {
                // For "083015" the first insert gives "08:3015". The second insert goes at index 5
                // because of the colon already added, which gives "08:30:15". Strings of 5
                // characters or fewer are left unchanged.
                RegistrationTime = RegistrationTime.Insert(2, ":");
                RegistrationTime = RegistrationTime.Insert(5, ":");
            }
            RegistrationNum = clinicPatient.RegistrationNum;
            ClinicNo = clinicPatient.ClinicNo;
            Contacts = clinicPatient.Contacts;
            ContactsTele = clinicPatient.ContactsTele;
            Address = clinicPatient.Address;
            LastVisit = clinicPatient.LastVisit;
        }
         
        public PatientOutEntity(dbClinicPatient dbclinicPatient)
        {
            CareType = "门诊";
            Name = dbclinicPatient.Name;
            Sex = dbclinicPatient.Sex;
            if (!string.IsNullOrEmpty(dbclinicPatient.Sex) && dbclinicPatient.Sex.Equals("男"))
            {
                SexColor = Color.Black;
            }
            else
            {
                SexColor = TheColor.WomenColor;
            }
            Birthday = dbclinicPatient.Birthday;
            Age = dbclinicPatient.Age;
            DiagnosisName = dbclinicPatient.DiagnosisName;
            // Diagnosiss is taken as stored rather than cut again, because parseTodb saved the
            // already shortened text.
            Diagnosiss = dbclinicPatient.Diagnosiss;
            Serial = dbclinicPatient.Serial;
            Registration = dbclinicPatient.Registration;
            DeptName = dbclinicPatient.DeptName;
            RegistrationDate = dbclinicPatient.RegistrationDate; 
            // The stored time already has its colons from the API constructor, so no insertion is
            // done here and the colons are not added twice.
            RegistrationTime = dbclinicPatient.RegistrationTime; 
            RegistrationNum = dbclinicPatient.RegistrationNum;
            ClinicNo = dbclinicPatient.ClinicNo;
            Contacts = dbclinicPatient.Contacts;
            ContactsTele = dbclinicPatient.ContactsTele;
            Address = dbclinicPatient.Address;
            LastVisit = dbclinicPatient.LastVisit;
        }

        /// <summary>
        /// Only data fields are written. SexColor is computed again from Sex when the record is
        /// loaded back through the db constructor.
        /// </summary>
        public dbClinicPatient parseTodb()
        {
            return new dbClinicPatient()
            {
                Name = Name,
                Sex = Sex,
                Age = Age,
                Birthday = Birthday,
                DiagnosisName = DiagnosisName,
                Diagnosiss = Diagnosiss,
                Serial = Serial,
                Registration = Registration,
                DeptName = DeptName,
                RegistrationDate = RegistrationDate,
                RegistrationTime = RegistrationTime,
                RegistrationNum = RegistrationNum,
                ClinicNo = ClinicNo,
                Contacts = Contacts,
                ContactsTele = ContactsTele,
                Address = Address,
                LastVisit = LastVisit
            };
        }
    }
}
