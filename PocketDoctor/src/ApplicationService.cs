/*
 * Posts module-usage log records to a server and builds visit-registration records from inpatient
 * or outpatient data. PostModuleUseLog fills an ApiModuleUseLog with the given fields and the
 * current user number, then sends it with the current token through a Refit client. It swallows
 * every exception, so a failed log never reaches the caller. The two PatientVisitEntity
 * constructors share the same steps: take the doctor from the first local user record, work out
 * age in whole 365-day years from a yyyyMMdd birthday, and use the current time when the visit
 * date string is empty.
 */
using Ralnerex.Framework;
using Refit;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 模块使用服务
    /// </summary>
    public class ApplicationService
    {
        /// <summary>
        /// 模块程序使用日志
        /// </summary>
        public async Task PostModuleUseLog(string operate, string operatecontent, string remark, string query = "")
        {
            ApiModuleUseLog entity = new ApiModuleUseLog();
            entity.Operate = operate;
            entity.OperateContent = operatecontent;
            entity.Remark = remark;
            // The user number is read when the call runs, so the record names whoever is logged in
            // at that moment.
            entity.UserCode = AppGlobal.CurrentUserNo;
            entity.QueryCondition = query;

            // Refit generates the IApplicationApi implementation over the shared HttpClient, and a
            // new proxy is built on every call.
            var applicationApi = RestService.For<IApplicationApi>(AppGlobal.GetHttpclient());

            try
            {
                // The empty catch discards network, timeout and server errors, so the returned
                // task still completes normally.
                await applicationApi.PostRecordLog(entity,AppGlobal.Token);
            }
            catch (Exception)
            {
            }
        }



    }

    /// <summary>
    /// 收集就诊登记的来源
    /// </summary>
    public class PatientVisitEntity
    {
        /// <summary>
        /// 病人ID
        /// </summary>
        public string PatientId { get; set; }
        /// <summary>
        /// 病人姓名
        /// </summary>
        public string PatientName { get; set; }
        /// <summary>
        /// 病人年龄
        /// </summary>
        public int PatientAge { get; set; }
        /// <summary>
        /// 病人性别 1-男，2-女
        /// </summary>
        public int PatientGender { get; set; }
        /// <summary>
        /// 病人电话
        /// </summary>
        public string PatientPhone { get; set; }
        /// <summary>
        /// 医疗类型 1-门诊，2-住院
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 科室ID
        /// </summary>
        public string DepartId { get; set; }
        /// <summary>
        /// 科室名
        /// </summary>
        public string DepartName { get; set; }
        /// <summary>
        /// 医生ID
        /// </summary>
        public string DoctorId { get; set; }
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string DoctorName { get; set; }
        /// <summary>
        /// 诊断
        /// </summary>
        public string Diagnosis { get; set; }
        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime DiagnosisDate { get; set; }
        public string DiseaseId { get; set; }
        public string DiseaseName { get; set; }
            
        /// <summary>
        /// Builds a type 2 visit from an inpatient record; the phone comes from the caller, not
        /// from the entity.
        /// </summary>
        public PatientVisitEntity(PatientInEntity entity,string phone)
        {
            this.PatientId = entity.PatId;
            this.PatientName = entity.Name;
            // Any Sex value other than exactly "男", including null or empty, maps to female.
            this.PatientGender = entity.Sex == "男" ? (int)GenderEnum.male : (int)GenderEnum.female;
            this.PatientPhone = phone;
            this.Type = 2;
            this.DepartId = entity.DeptCode;
            this.DepartName = entity.DeptName;

            // The doctor is the first row of the stored user info; a null or empty list gives
            // empty strings rather than nulls.
            var list = App.Database.GetUserInfo();
            if (list != null && list.Count != 0)
            {
                this.DoctorId = list[0].Code;
                this.DoctorName = list[0].Name;
            }
            else
            {
                this.DoctorId = "";
                this.DoctorName = "";
            }

            this.Diagnosis = entity.Diagnosis;
            DateTime oDateTime = DateTime.Now;
            // ParseExact throws if Birthday is null or not exactly yyyyMMdd, and nothing here
            // catches it. Age truncates days / 365, so 3650 days gives 10 and 3649 gives 9.
            DateTime birthday = DateTime.ParseExact(entity.Birthday, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            TimeSpan ts = oDateTime - birthday;
            int days = (int)ts.TotalDays;
            int year = days / 365;
            this.PatientAge = year;

            // A null or empty admission date falls back to now; otherwise the parsed date has a
            // midnight time.
            if (string.IsNullOrEmpty(entity.InHosDate))
            {
                DiagnosisDate = DateTime.Now;
            }
            else
            {
                DiagnosisDate = DateTime.ParseExact( entity.InHosDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            }
            // DiseaseName is never set in either constructor and stays null.
            this.DiseaseId = "";
        }

        /// <summary>
        /// Builds a type 1 visit from an outpatient record; ClinicNo serves as the patient id and
        /// ContactsTele as the phone.
        /// </summary>
        public PatientVisitEntity(PatientOutEntity entity)
        {
            this.PatientId = entity.ClinicNo;
            this.PatientName = entity.Name;
            DateTime oDateTime = DateTime.Now;
            DateTime birthday = DateTime.ParseExact( entity.Birthday, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            TimeSpan ts = oDateTime - birthday;
            int days = (int)ts.TotalDays;
            int year = days / 365;
            this.PatientAge = year;

            this.PatientGender = entity.Sex == "男" ? (int)GenderEnum.male : (int)GenderEnum.female;
            this.PatientPhone = entity.ContactsTele;
            this.Type = 1;
            // Only the department name is available here, so DepartId is left empty.
            this.DepartId = "";
            this.DepartName = entity.DeptName;

            var list = App.Database.GetUserInfo();
            if (list != null && list.Count != 0)
            {
                this.DoctorId = list[0].Code;
                this.DoctorName = list[0].Name;
            }
            else
            {
                this.DoctorId = "";
                this.DoctorName = "";
            }
            this.Diagnosis = entity.DiagnosisName;
            // Same fallback as the inpatient path: an empty registration date means now.
            if (string.IsNullOrEmpty(entity.RegistrationDate))
            {
                DiagnosisDate = DateTime.Now;
            }
            else
            {
                DiagnosisDate = DateTime.ParseExact(entity.RegistrationDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
            }

            this.DiseaseId = "";
        }
    }
}
