/*
 * Holds one favorited patient in a single flat shape, whether the patient came from the inpatient
 * list, the outpatient list or local storage. Type records the origin: 1 for an inpatient and 2
 * for an outpatient, and it also decides which number serves as Id. When the source has no value
 * for a field, the field is set to an empty string rather than left null. ParseTodb writes every
 * field except Id into a dbPatientFavor, and the matching constructor reads that row and rebuilds
 * Id.
 */
using Ralnerex.Framework;
using System;
using Xamarin.Forms;

namespace PocketDoctor
{
    public class PatientFavor
    {
        public string Id { get; set; }

        public string ClinicNo { get; set; }

        public string PatId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Only the male enum value maps to "男"; every other Sex value, unknown ones included, is
        /// shown as "女".
        /// </summary>
        public string SexDesc
        {
            get { return Sex == (int)GenderEnum.male ? "男" : "女"; }
        }

        public int Sex { get; set; }

        public string BirthDay { get; set; }

        public string Age { get; set; }

        /// <summary>
        /// 1 marks an inpatient and 2 an outpatient; the constructors here and PatientFavorEntity
        /// branch on this value.
        /// </summary>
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

        public string OutHosDate { get; set; }

        public string MedicalId { get; set; }

        public string CareLevel { get; set; }

        public string DietType { get; set; }

        public string DietName { get; set; }

        public string CureStatus { get; set; }

        public string CareName { get; set; }

        public string PatientType { get; set; }

        public string Diagnosis { get; set; }

        /// <summary>
        /// Nullable. The outpatient constructor sets it to 0 rather than null.
        /// </summary>
        public decimal? Balance { get; set; }

        public string DrugAllergy { get; set; }

        public string Registration { get; set; }

        public virtual string RegistrationDate { get; set; }

        public string RegistrationTime { get; set; }

        public string RegistrationNum { get; set; }

        public string Contacts { get; set; }

        public string Address { get; set; }

        public string ContactsTele { get; set; }

        public string LastVisit { get; set; }

        /// <summary>
        /// Always 0 when built from a list entity; only a stored row supplies another value.
        /// </summary>
        public int MemberId { get; set; }

        /// <summary>
        /// Leaves every field at its default: null for strings, and 0 for Sex, Type and MemberId.
        /// </summary>
        public PatientFavor()
        {

        }
        /// <summary>
        /// Inpatient source. Id is the PatId and Type is 1, and the registration and contact
        /// fields, which inpatients lack here, are set to empty strings.
        /// </summary>
        public PatientFavor(PatientInEntity entity)
        {
            Id = entity.PatId;
            PatId = entity.PatId;
            ClinicNo = entity.ClinicNo;
            Name = entity.Name;
            // The source carries sex as text. Exactly "男" becomes male, and anything else, null
            // included, becomes female.
            Sex = entity.Sex == "男" ? (int)GenderEnum.male : (int)GenderEnum.female;
            Age = entity.Age;
            BirthDay = entity.Birthday;
            Type = 1;

            BedNo = entity.BedNo;
            RoomNO = entity.RoomNo;
            DeptCode = entity.DeptCode;
            DeptName = entity.DeptName;
            DivisionCode = entity.DivisionCode;
            DoctorId = entity.DoctorId;
            DoctorName = entity.DoctorName;
            InHosDate = entity.InHosDate;
            OutHosDate = entity.OutHosDate;
            MedicalId = entity.MedicalId;
            DivisionCode = entity.DivisionCode;
            DivisionName = entity.DivisionName;
            CareLevel = entity.CareLevel;
            CareName = entity.CareName;
            DietType = entity.DietType;
            DietName = entity.DietName;
            CureStatus = entity.CureStatus;
            PatientType = entity.PatientType;
            Diagnosis = entity.Diagnosis;
            Balance = entity.Balance;
            DrugAllergy = entity.DrugAllergy;

            Registration = "";
            RegistrationDate = "";
            RegistrationNum ="";
            RegistrationTime = "";
            Contacts = "";
            Address = "";
            ContactsTele = "";
            LastVisit = "";

            MemberId = 0;
        }
        /// <summary>
        /// Outpatient source. Id is the ClinicNo and Type is 2. Ward, doctor, care and diet fields
        /// become empty strings, Balance becomes 0, and the diagnosis is taken from DiagnosisName.
        /// PatId is not assigned and stays null.
        /// </summary>
        public PatientFavor(PatientOutEntity entity)
        {
            Id = entity.ClinicNo;
            ClinicNo = entity.ClinicNo;
            Name = entity.Name;
            Sex = entity.Sex == "男" ? (int)GenderEnum.male : (int)GenderEnum.female;
            Age = entity.Age;
            BirthDay = entity.Birthday;
            Type = 2;

            BedNo = "";
            RoomNO = "";
            DeptCode = "";
            DeptName = entity.DeptName;
            DivisionCode = "";
            DivisionName = "";
            DoctorId = "";
            DoctorName = "";
            InHosDate = "";
            OutHosDate = "";
            MedicalId = "";
            CareLevel = "";
            DietType = "";
            DietName = "";
            CureStatus = "";
            PatientType = "";
            Diagnosis = entity.DiagnosisName;
            Balance = 0;
            DrugAllergy = "";

            Registration = entity.Registration;
            RegistrationDate = entity.RegistrationDate;
            RegistrationNum = entity.RegistrationNum;
            RegistrationTime = entity.RegistrationTime;
            Contacts = entity.Contacts;
            Address = entity.Address;
            ContactsTele = entity.ContactsTele;
            LastVisit = entity.LastVisit;

            MemberId = 0;
        }
        /// <summary>
        /// Restores a stored favorite. Id is not stored, so it is derived again from Type: 2 takes
        /// ClinicNo and any other value takes PatId. Sex is already the enum integer here, so no
        /// text mapping is needed.
        /// </summary>
        public PatientFavor(dbPatientFavor entity)
        {
            Id = entity.Type == 2 ? entity.ClinicNo : entity.PatId;
            PatId = entity.PatId;
            ClinicNo = entity.ClinicNo;
            Name = entity.Name;
            Sex = entity.Sex;
            Age = entity.Age;
            BirthDay = entity.BirthDay;
            Type = entity.Type;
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
            CareName = entity.CareName;
            DietType = entity.DietType;
            // The stored column is named DieName; it maps to DietName here and back again in
            // ParseTodb.
            DietName = entity.DieName;
            CureStatus = entity.CureStatus;
            PatientType = entity.PatientType;
            Diagnosis = entity.Diagnosis;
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
            MemberId = entity.MemberId;
        }
        /// <summary>
        /// Copies every stored field except Id and the computed SexDesc. A round trip through this
        /// method and the dbPatientFavor constructor gives back the same Id as long as Type, PatId
        /// and ClinicNo are unchanged.
        /// </summary>
        public dbPatientFavor ParseTodb()
        {
            return new dbPatientFavor()
            {
                PatId = PatId,
                ClinicNo = ClinicNo,
                Name = Name,
                Sex = Sex,
                Age = Age,
                BirthDay = BirthDay,
                Type = Type,
                BedNo = BedNo,
                RoomNO = RoomNO,
                DeptCode = DeptCode,
                DeptName = DeptName,
                DivisionCode = DivisionCode,
                DivisionName = DivisionName,
                DoctorId = DoctorId,
                DoctorName = DoctorName,
                InHosDate = InHosDate,
                OutHosDate = OutHosDate,
                MedicalId = MedicalId,
                CareLevel = CareLevel,
                CareName = CareName,
                DietType = DietType,
                DieName = DietName,
                CureStatus = CureStatus,
                PatientType = PatientType,
                Diagnosis = Diagnosis,
                Balance = Balance,
                DrugAllergy = DrugAllergy,
                Registration = Registration,
                RegistrationDate = RegistrationDate,
                RegistrationNum = RegistrationNum,
                RegistrationTime = RegistrationTime,
                Contacts = Contacts,
                Address = Address,
                ContactsTele = ContactsTele,
                LastVisit = LastVisit,
                MemberId = MemberId
            };
        }
    }
}
