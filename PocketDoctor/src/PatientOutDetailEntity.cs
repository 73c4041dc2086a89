/*
 * Pairs an outpatient record with its cost text and a collection of ApiClinicTotalView items.
 * Built either from parts or from an API detail response, whose patient passes through the
 * PatientOutEntity formatting.
 */
using System;
using Ralnerex.Framework;
using System.Collections.Generic;


namespace PocketDoctor
{
    public class PatientOutDetailEntity
    {
        public PatientOutEntity PatientInfo { get; set; }
        public string Cost { get; set; }
        public ICollection<ApiClinicTotalView> TotalExecutive { get; set; }

        public PatientOutDetailEntity(PatientOutEntity patientInfo, string Cost, ICollection<ApiClinicTotalView> totalExecutive) {
            this.PatientInfo = patientInfo;
            this.Cost = Cost;
            this.TotalExecutive = totalExecutive;
        }

        public PatientOutDetailEntity(ApiClinicPatientDetail clinicDetail) {
            this.PatientInfo = new PatientOutEntity(clinicDetail.PatientInfo);
            // double.Parse throws on a null or non-numeric Cost. "{0:F}" gives two decimals, so
            // "12.5" becomes "12.50", with the separator of the current culture.
            this.Cost = String.Format("{0:F}", double.Parse(clinicDetail.Cost));
        }
        #region  无参数构造函数
        public PatientOutDetailEntity()
        {

        }
        #endregion
    }
}
