/*
 * Turns a stored favorite patient into a row ready for display, and back into the list entities
 * that the inpatient and outpatient pages use. The constructor copies the PatientFavor fields and
 * derives display values: a short name, a sex color and icon, a care-type label and a short
 * diagnosis. For inpatients it also derives a hyphenated admission date and a care-level icon.
 * ParseToPatientIn and ParseToPatientOut pass these values to PatientInEntity or PatientOutEntity,
 * with sex turned back into its text form. Which fields get filled depends on Type, so call the
 * conversion that matches Type.
 */
using Ralnerex.Framework;
using System;
using Xamarin.Forms;
using PocketDoctor;
using System.Globalization;

namespace PocketDoctor
{
	public class PatientFavorEntity
	{
		public string Id { get; set; }

		public string PatId { get; set; }

		public string ClinicNo { get; set; }

		public string Name { get; set; }

        /// <summary>
        /// The name cut to at most five characters for narrow layouts.
        /// </summary>
        public string NameSub { get; set; }

        public int Sex { get; set; }

        public Color SexColor { get; set; }
        
		public string SexDesc
		{
			get { return Sex == (int)GenderEnum.male ? "男" : "女"; }
		}

		/// <summary>
		/// Icon resource name, chosen together with SexColor in the constructor.
		/// </summary>
		public string SexSource { get; set; }
        
        public string BirthDay { get; set; }

		public string Age { get; set; }

		public int Type { get; set; }

		public string BedNo { get; set; }

		public string RoomNO { get; set; }

		public string DeptCode { get; set; }

		public string DeptName { get; set; }

		public string DivisionCode { get; set; }

		public string DivisionName { get; set; }

        public string DoctorId { get; set; }

		public string DoctorName { get; set; }

		public string InHosDate { get; set; }
        /// <summary>
        /// The admission date as yyyy-MM-dd, filled only for inpatients.
        /// </summary>
        public string InHosDateS { get; set; }

        public string OutHosDate { get; set; }

		public string MedicalId { get; set; }

		public string CareLevel { get; set; }
        /// <summary>
        /// Care-level icon file name, set only by the inpatient branch.
        /// </summary>
        public string LevelSource { get; set; }

        /// <summary>
        /// A label derived from Type: the inpatient label for 1, the outpatient label otherwise.
        /// </summary>
        public string CareType { get; set; }

		public string DietType { get; set; }

		public string DietName { get; set; }

		public string CureStatus { get; set; }

		public string CareName { get; set; }

		public string PatientType { get; set; }

		public string Diagnosis { get; set; }

        /// <summary>
        /// The diagnosis cut to six characters with ".." appended.
        /// </summary>
        public string Diagnosiss { get; set; }

        public decimal? Balance { get; set; }

		public string DrugAllergy { get; set; }

        /// <summary>
        /// The full diagnosis text copied from Diagnosis; Diagnosiss holds the shortened form.
        /// </summary>
        public string DiagnosisName { get; set; }

        public string Registration { get; set; }

        public virtual string RegistrationDate { get; set; }

        public string RegistrationTime { get; set; }

        public string RegistrationNum { get; set; }

        public string Contacts { get; set; }

        public string Address { get; set; }

        public string ContactsTele { get; set; }

        public string LastVisit { get; set; }

        /// <summary>
        /// Leaves every property at its default.
        /// </summary>
        public PatientFavorEntity()
        {

        }

        /// <summary>
        /// Only Type 1 and Type 2 are handled. Any other Type leaves every property at its default,
        /// with null strings and zero numbers.
        /// </summary>
        public PatientFavorEntity(PatientFavor entity)
        {
            if (entity.Type == 1)
            {
                Id = entity.Id;
                PatId = entity.PatId;
                ClinicNo = entity.ClinicNo;

                Name = entity.Name;
                // A seven-character name keeps its first five characters. Names of five characters
                // or fewer, empty names and null are copied unchanged.
                if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 5)
                {
                    NameSub = entity.Name.Substring(0, 5);
                }
                else
                {
                    NameSub = entity.Name;
                }
                Sex = entity.Sex;
                // Only the female value gets TheColor.WomenColor and the female icon; male and any
                // unrecognized value share black and the male icon.
                switch (Sex)
                {
                    case (int)GenderEnum.male:
                        SexColor = Color.Black;
                        SexSource = "lxr_nan_touxiang_icon";
                        break;
                    case (int)GenderEnum.female:

                        SexColor = TheColor.WomenColor;
                        SexSource = "lxr_nv_touxiang_icon";
                        break;
                    default:
                        SexColor = Color.Black;
                        SexSource = "lxr_nan_touxiang_icon";
                        break;
                }
                Age = entity.Age;
                BirthDay = entity.BirthDay;
                Type = entity.Type;
                // Type is 1 inside this branch, so the label is always the inpatient one.
                CareType = entity.Type == 1 ? "住院" : "门诊";
                CareName = entity.CareName;
                BedNo = entity.BedNo;
                RoomNO = entity.RoomNO;
                DeptCode = entity.DeptCode;
                DeptName = entity.DeptName;
                DivisionCode = entity.DivisionCode;
                DivisionName = entity.DivisionName;
                DoctorId = entity.DoctorId;
                DoctorName = entity.DoctorName;
                InHosDate = entity.InHosDate;
                // ParseExact needs exactly eight digits for year, month and day. Null throws
                // ArgumentNullException and any other format throws FormatException, so inpatient
                // favorites need a well-formed InHosDate. The output is the same date with hyphens
                // between year, month and day.
                DateTime dd = DateTime.ParseExact(entity.InHosDate, "yyyyMMdd", CultureInfo.CurrentCulture);
                InHosDateS = dd.ToString("yyyy-MM-dd");

                OutHosDate = entity.OutHosDate;
                MedicalId = entity.MedicalId;
                CareLevel = entity.CareLevel;
                
                // Maps care-level codes to icon files. Codes 3800004 to 3800006 get an empty name,
                // and a code not listed leaves LevelSource null.
                switch (entity.CareLevel)
                {
                    case "3800001":
                        LevelSource = "nurse_grade_two.png";
                        break;
                    case "3800002":
                        LevelSource = "nurse_grade_three.png";
                        break;
                    case "3800003":
                        LevelSource = "nurse_grade_special.png";
                        break;
                    case "3800007":
                        LevelSource = "nurse_grade_one.png";
                        break;
                    case "3800004":
                    case "3800005":
                    case "3800006":
                        LevelSource = "";
                        break;
                }
                DietType = entity.DietType;
                DietName = entity.DietName;
                CureStatus = entity.CureStatus;
                PatientType = entity.PatientType;
                Diagnosis = entity.Diagnosis;
                DiagnosisName = entity.Diagnosis;
                // A ten-character diagnosis becomes its first six characters plus "..", eight
                // characters in all. Six characters or fewer, empty text and null are copied as
                // they are. DiagnosisName keeps the full text.
                if (!string.IsNullOrEmpty(entity.Diagnosis) && entity.Diagnosis.Length > 6)
                {
                    Diagnosiss = entity.Diagnosis.Substring(0, 6) + "..";
                }
                else
                {
                    Diagnosiss = entity.Diagnosis;
                }
                Balance = entity.Balance;
                DrugAllergy = entity.DrugAllergy;

                Registration = entity.Registration;
                RegistrationDate = entity.RegistrationDate;
                RegistrationNum = entity.RegistrationNum;
                RegistrationTime = entity.RegistrationTime;
                Contacts = entity.Contacts;
                Address = entity.Address;
                ContactsTele = entity.ContactsTele;
                LastVisit = entity.LastVisit;
            }
            else if(entity.Type == 2)
            {
                // Outpatient branch. It copies the same fields as above except that PatId,
                // InHosDateS and LevelSource are not assigned, so no date parsing happens and an
                // empty InHosDate is fine.
                Id = entity.Id;
                ClinicNo = entity.ClinicNo;
                Name = entity.Name;
                Sex = entity.Sex;
                switch (Sex)
                {
                    case (int)GenderEnum.male:
                        SexColor = Color.Black;
                        SexSource = "lxr_nan_touxiang_icon";
                        break;
                    case (int)GenderEnum.female:

                        SexColor = TheColor.WomenColor;
                        SexSource = "lxr_nv_touxiang_icon";
                        break;
                    default:
                        SexColor = Color.Black;
                        SexSource = "lxr_nan_touxiang_icon";
                        break;
                }
                if (!string.IsNullOrEmpty(entity.Name) && entity.Name.Length > 5)
                {
                    NameSub = entity.Name.Substring(0, 5);
                }
                else
                {
                    NameSub = entity.Name;
                }
                Age = entity.Age;
                BirthDay = entity.BirthDay;
                Type = entity.Type;
                CareType = entity.Type == 1 ? "住院" : "门诊";
                CareName = entity.CareName;
                BedNo = entity.BedNo;
                RoomNO = entity.RoomNO;
                DeptCode = entity.DeptCode;
                DeptName = entity.DeptName;
                DivisionCode = entity.DivisionCode;
                DivisionName = entity.DivisionName;
                DoctorId = entity.DoctorId;
                DoctorName = entity.DoctorName;
                InHosDate = entity.InHosDate;
                OutHosDate = entity.OutHosDate;
                MedicalId = entity.MedicalId;
                CareLevel = entity.CareLevel;

                DietType = entity.DietType;
                DietName = entity.DietName;
                CureStatus = entity.CureStatus;
                PatientType = entity.PatientType;
                Diagnosis = entity.Diagnosis;
                DiagnosisName = entity.Diagnosis;
                if (!string.IsNullOrEmpty(entity.Diagnosis) && entity.Diagnosis.Length > 6)
                {
                    Diagnosiss = entity.Diagnosis.Substring(0, 6) + "..";
                }
                else
                {
                    Diagnosiss = entity.Diagnosis;
                }
                Balance = entity.Balance;
                DrugAllergy = entity.DrugAllergy;

                Registration = entity.Registration;
                RegistrationDate = entity.RegistrationDate;
                RegistrationNum = entity.RegistrationNum;
                RegistrationTime = entity.RegistrationTime;
                Contacts = entity.Contacts;
                Address = entity.Address;
                ContactsTele = entity.ContactsTele;
                LastVisit = entity.LastVisit;

            }
        }

        /// <summary>
        /// Builds an inpatient list row. The background color is reset to white, the day counters
        /// are 0, and Sex is given back as text through SexDesc, the form that PatientFavor's
        /// inpatient constructor reads.
        /// </summary>
        public PatientInEntity ParseToPatientIn()
        {
            return new PatientInEntity
            {
                PatId = this.PatId,
                color = Color.White,
                SexColor = this.SexColor,
                CareType = this.CareType,
                Age = this.Age,
                Birthday = this.BirthDay,
                Balance = this.Balance,
                BedNo = this.BedNo,
                CareLevel = this.CareLevel,
                LevelSource = this.LevelSource,
                CareName = this.CareName,
                ClinicNo = this.ClinicNo,
                CureStatus = this.CureStatus,
                DaysInHos = 0,
                DaysOutHos = 0,
                DeptCode = this.DeptCode,
                DeptName = this.DeptName,
                Diagnosis = this.Diagnosis,
                Diagnosiss = this.Diagnosiss,
                DietName = this.DietName,
                DietType = this.DietType,
                DivisionCode = this.DivisionCode,
                DivisionName = this.DivisionName,
                DoctorId = this.DoctorId,
                DoctorName = this.DoctorName,
                DrugAllergy = this.DrugAllergy,
                InHosDate = this.InHosDate,
                InHosDateS = this.InHosDateS,
                MedicalId = this.MedicalId,
                Name = this.Name,
                OutHosDate = this.OutHosDate,
                PatientType = this.PatientType,
                RoomNo = this.RoomNO,
                Sex = this.SexDesc,

            };
        }

        /// <summary>
        /// Builds an outpatient list row with a white background and an empty Serial. The full
        /// diagnosis goes in as DiagnosisName, alongside the shortened Diagnosiss.
        /// </summary>
        public PatientOutEntity ParseToPatientOut()
        {
            return new PatientOutEntity
            {
                DeptName = this.DeptName,
                color = Color.White,
                Name = this.Name,
                Sex = this.SexDesc,
                SexColor = this.SexColor,
                Birthday = this.BirthDay,
                ClinicNo = this.ClinicNo,
                Age = this.Age,
                Serial = "",
                DiagnosisName = this.DiagnosisName,
                Diagnosiss = this.Diagnosiss,
                RegistrationDate = this.RegistrationDate,
                RegistrationTime = this.RegistrationTime,
                RegistrationNum = this.RegistrationNum,
                Registration = this.Registration,
                Contacts = this.Contacts,
                ContactsTele = this.ContactsTele,
                Address = this.Address
            };
        }
    }
}
