/*
 * One patient visit record: patient identity, age, gender and phone, department, doctor, diagnosis
 * with its date, disease, description, creation date and an integer record status.
 */
using System;

namespace Ralnerex.Framework
{
    public class ApiVisitPatient
    {
        public int Id { get; set; }

        public string AppId { get; set; }

        public string PatientId { get; set; }

        public string PatientName { get; set; }

        public int PatientAge { get; set; }

        public int PatientGender { get; set; }

        /// <summary>
        /// Virtual, like DiseaseName, so a derived type can override how it is read or written.
        /// </summary>
        public virtual string PatientPhone { get; set; }

        public int Type { get; set; }

        public string DepartId { get; set; }

        public string DepartName { get; set; }

        public string DoctorId { get; set; }

        public string DoctorName { get; set; }

        public string Diagnosis { get; set; }

        public DateTime DiagnosisDate { get; set; }

        public string DiseaseId { get; set; }

        public virtual string DiseaseName { get; set; }

        public string PatientDesc { get; set; }

        public DateTime CreateDate { get; set; }

        public int RecordStatus { get; set; }

    }
}
