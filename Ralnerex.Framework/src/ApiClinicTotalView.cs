/*
 * Groups outpatient data: ApiClinicTotalView pairs an ApiClinicType with a collection of execution
 * entries, and ApiClinicPatientDetail pairs an ApiClinicPatient with a cost string.
 */
using System;
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiClinicPatientItems
    {
        public string ExecutiveDate { get; set; }
        public string ExecutiveTime { get; set; }
        public string CurrentStatus { get; set; }
        public string CurrentProperty { get; set; }

    }
    public class ApiClinicPatientDetail
    {
        public ApiClinicPatient PatientInfo { get; set; }
        /// <summary>
        /// Cost is text, not a number.
        /// </summary>
        public string Cost { get; set; }
    }

	/// <summary>
	/// 总览
	/// </summary>
	public class ApiClinicTotalView
	{
		public ApiClinicType  Type { get; set; }
		/// <summary>
		/// Typed as ICollection so callers may supply a List or any other collection; it is null
		/// until assigned.
		/// </summary>
		public ICollection<ApiClinicPatientItems> ExecetiveDetail { get; set; }
	}
}
