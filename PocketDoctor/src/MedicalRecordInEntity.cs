/*
 * Copies a record received from the API as ApiMedicalRecordIn into a flat object for display. Both
 * DateTime values are kept and are also stored as ready-formatted strings. The parameterless
 * constructor leaves every member at its default, with the strings null and the dates at
 * DateTime.MinValue.
 */
using Ralnerex.Framework;
using System;

namespace PocketDoctor
{
    public class MedicalRecordInEntity
    {
        public string IDentity { set; get; }
        public string PatId { set; get; }
        public string ContentText { set; get; }
        public DateTime CreatedAt { set; get; }
        /// <summary>
        /// Text form of CreatedAt, filled only by the copying constructor and not kept in step if
        /// CreatedAt is set later.
        /// </summary>
        public string CreatedTime { set; get; }
        public string CreatotId { set; get; }
        public string CreatorName { set; get; }
        public string DocumentCode { set; get; }
        public string DocumentName { set; get; }
        public string DocumentType { set; get; }
        public string DocumentVersion { set; get; }
        public string ClinicNo { set; get; }
        public string DeptCode { set; get; }
        public string DeptName { set; get; }
        public string LastActorId { set; get; }
        public DateTime LastActTime { set; get; }
        /// <summary>
        /// Text form of LastActTime, filled only by the copying constructor in the same format as
        /// CreatedTime.
        /// </summary>
        public string LastActTimee { set; get; }
        public string Name { set; get; }
        public string Diahnosis { set; get; }
        public string MedicalHistory { set; get; }

        public string Objective { set; get; }

        public MedicalRecordInEntity()
        {
        }
        /// <summary>
        /// The source must not be null, since its first member is read with no check.
        /// </summary>
        public MedicalRecordInEntity(ApiMedicalRecordIn entity)
        {
            this.IDentity = entity.IDentity;
            this.PatId = entity.PatId;
            this.ContentText = entity.ContentText;
            this.CreatedAt = entity.CreatedAt;
            // In a custom format string, "/" and ":" are replaced by the current culture's date
            // and time separators, so the text can differ by device culture; HH gives a 24-hour
            // clock.
            this.CreatedTime = entity.CreatedAt.ToString("yyyy/MM/dd HH:mm");
            this.CreatotId = entity.CreatotId;
            this.CreatorName = entity.CreatorName;
            this.DocumentCode = entity.DocumentCode;
            this.DocumentName = entity.DocumentName;
            this.DocumentType = entity.DocumentType;
            this.DocumentVersion = entity.DocumentVersion;
            this.ClinicNo = entity.ClinicNo;
            this.DeptCode = entity.DeptCode;
            this.DeptName = entity.DeptName;
            this.LastActorId = entity.LastActorId;
            this.LastActTime = entity.LastActTime;
            this.LastActTimee = entity.LastActTime.ToString("yyyy/MM/dd HH:mm");
            this.Name = entity.Name;
            this.Diahnosis = entity.Diahnosis;
            this.MedicalHistory = entity.MedicalHistory;
            this.Objective = entity.Objective;

        }
    }
}
