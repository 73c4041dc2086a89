/*
 * Refit contract for clinical patient data. It reads inpatient and outpatient lists, temperature
 * charts and vital signs, orders, reports, medical-record categories, elements and course notes,
 * nursing plans and documents, appointments, followed patients and follow-up visits. Most methods
 * return dbApiMessage<T>. Some return bare lists, a dictionary or a raw string, so callers must
 * match each method's result shape. The MedRecord alias lets SpRecordCategory be written as
 * MedRecord.SpRecordCategory. Every request carries the fixed ClientVersion header, and every
 * method that declares an Authorization parameter adds it per call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ralnerex.Framework;
using MedRecord = Ralnerex.Framework.MedRecord;

namespace PocketDoctor
{
    /// <summary>
    /// Refit fills each {name} in a route from the parameter with that name and rejects a method
    /// whose placeholder has no match. Several query keys therefore differ from their placeholders:
    /// isIncludeDate is filled from isInludeDate, registerNo from resisterNo, and patid from mzh.
    /// Renaming any of these parameters means renaming the placeholder too. GetInMedicalRecordInfo
    /// and GetInMedicalRecordInfodic call the same route and differ only in how the JSON body is
    /// deserialized.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IPatientCenterApi
    {
        /// <summary>
        /// 获取住院科室信息(1.7.3.091505)
        /// </summary>
        [Get("/api/Professional/ApiCore/GetAllDivisions/?key={key}")]
        Task<dbApiMessage<List<ApiDivision>>> GetDeptInfo(string key, [Header("Authorization")]string authorization);

        //(1.7.3.091701)
        [Get("/api/Professional/ApiAccount/EmployeeDept")]
        Task<dbApiMessage<List<UserDeptPermissions>>> GetEmployeeDept([Header("Authorization")]string authorization);


        /// <summary>
        /// 获取住院病人名单 1.7.3.090101[2]
        /// </summary>
        [Get("/api/Professional/ApiCore/GetHospitalPatientByDt?doctor={doctor}&depts={depts}&division={division}")]
        Task<dbApiMessage<List<ApiPatient>>> GetPatientIn(string doctor, string depts, string division, [Header("Authorization")]string authorization);

        /// <summary>
        /// 根据患者ID获取住院病人名单 
        /// </summary>
        [Get("/api/Professional/ApiCore/GetHospitalPatientByDt?doctor={doctor}&patientId={patientId}")]
        Task<dbApiMessage<List<ApiPatient>>> GetPatientInByPatientId(string doctor, string patientId, [Header("Authorization")]string authorization);


        /// <summary>
        /// 获取住院体温单 1.7.3.090102[1]
        /// </summary>
        [Get("/api/Professional/ApiNurse/GetTemperatureByPatId/?date={date}&patId={patId}&isweek={isweek}")]
        Task<dbApiMessage<List<ApiTemperature>>> GetInTemperature(string date, string patId, string isweek, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取住院体温单 1.7.3.090102[2]
        /// </summary>
        [Get("/api/Professional/ApiCis/GetNurseTemp/?patId={patId}&inhosDate={inhosDate}&outhosDate={outhosDate}")]
        Task<dbApiMessage<List<ApiNurseTemperature>>> GetInTemperatureOcc(string patId, string inhosDate, string outhosDate, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取住院病人医嘱 1.7.3.090103[1]
        /// </summary>
        [Get("/api/Professional/ApiHIs/GetAllAdvice/?patId={patId}&type={type}&startDate={startDate}&endDate={endDate}&AdStatus={AdStatus}")]
        Task<dbApiMessage<List<ApiAdvice>>> GetPatientInAdvice(string patId, int type, String startDate, string endDate, string AdStatus, [Header("Authorization")]string authorization);

        /// <summary>
        /// Sends patid and a caller-built values string as query values and expects one
        /// ApiHospLastSign. GetLastSignBypatidNew returns a list of ApiPatientSign instead, while
        /// GetSevenSignBypatid reuses the single ApiHospLastSign shape.
        /// </summary>
        [Get("/api/Professional/ApiNurse/GetLastSignBypatid?patid={patid}&values={values}")]
        Task<dbApiMessage<ApiHospLastSign>> GetLastSignBypatid(string patid, string values, [Header("Authorization")]string authorization);

        //(1.7.3.091201)
        [Get("/api/Professional/ApiNurse/GetLastSignBypatidNew?patid={patid}")]
        Task<dbApiMessage<List<ApiPatientSign>>> GetLastSignBypatidNew(string patid, [Header("Authorization")]string authorization);

        //(1.7.3.091202)
        [Get("/api/Professional/ApiNurse/GetSevenSignBypatid?patid={patid}&value={value}&type={type}")]
        Task<dbApiMessage<ApiHospLastSign>> GetSevenSignBypatid(string patid, string value, string type, [Header("Authorization")]string authorization);

        //(1.7.3.091202)
        [Get("/api/Professional/ApiNurse/GetSevenSignBypatidNew?patid={patid}&age={age}&value={value}")]
        Task<dbApiMessage<ApiPatientSignView>> GetSevenSignBypatidNew(string patid, string age, string value, [Header("Authorization")]string authorization);


        /// <summary>
        /// Reads added hospitalization info by patientId alone. GetPatientInByPatientId, by
        /// contrast, reuses the inpatient-list route with a doctor filter. The result is a list
        /// inside dbApiMessage.
        /// </summary>
        [Get("/api/Professional/ApiCore/GetPatientOtherInfoById?patientId={patientId}")]
        Task<dbApiMessage<List<ApiPatientHospAddInfo>>> GetPatientOtherInfoById(string patientId, [Header("Authorization")]string authorization);//1.7.3.091602

        /// <summary>
        /// The route writes the query key as pageSize, but its placeholder and parameter are
        /// pagesize, so paging still binds. For example, GetPatientInReport("p", "id", "t", 2, 20,
        /// "b", "e", token) requests
        /// ...GetObservation?patientType=p&amp;patientId=id&amp;types=t&amp;page=2&amp;pageSize=20&amp;begin=b&amp;end=e.
        /// Paging here is int, whereas GetClinicPatientByDto and GetAppointment take page values as
        /// strings.
        /// </summary>
        [Get("/api/Professional/ApiPlugin/GetObservation?patientType={patientType}&patientId={patientId}&types={types}&page={page}&pageSize={pagesize}&begin={begin}&end={end}")]
        Task<dbApiMessage<List<ApiPatientInReport>>> GetPatientInReport(string patientType, string patientId, string types, int page, int pagesize, string begin, string end, [Header("Authorization")]string authorization);

        /// <summary>
        /// The query key ZYH is filled from patid. Because the result type is string, Refit returns
        /// the response body as is, with no JSON parsing and no dbApiMessage wrapper. A failing
        /// status still raises Refit's ApiException.
        /// </summary>
        [Get("/api/Professional/ApiCis/GetBLVersion?ZYH={patid}")]
        Task<String> GetBLVersion(string patid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取住院病人病程记录   1.7.3.090106[2]
        /// </summary>
        [Get("/api/professional/apiCore/GetTodo?filter={filter}&skip={skip}")]
        Task<dbApiMessage<ApiPatientInMemoo>> GetPatientInMemo(string filter, string skip, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取住院病人病历首页分类    1.7.3.090107[1]
        /// </summary>
        [Get("/api/Professional/ApiCis/GetRecordCategoryByPatid/?patid={patid}&isIncludeDate={isInludeDate}")]
        Task<List<MedRecord.SpRecordCategory>> GetInMedicalRecordInfo(string patid, string isInludeDate, [Header("Authorization")]string authorization);
        /// <summary>
        /// 获取住院病人病历要素    1.7.3.090107[1]
        /// </summary>
        [Get("/api/Professional/ApiCis/GetEmrElement?patid={patid}")]
        Task<dbApiMessage<List<EmrElement>>> GetEmrElement(string patid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取住院病人病程记录    1.7.3.090107[2]
        /// </summary>
        [Get("/api/Professional/ApiCis/GetSpmedicalrecord?patid={patid}&code={code}&name={name}&page={page}&max={max}")]
        Task<dbApiMessage<List<ApiMedicalRecordIn>>> GetInMedicalRecordCourse(string patid, string code, string name, int page, int max, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取住院病人病历首页分类字典 （药品用药信息病历首页查看）    1.7.3.090107[1]
        /// </summary>
        [Get("/api/Professional/ApiCis/GetRecordCategoryByPatid/?patid={patid}&isIncludeDate={isInludeDate}")]
        Task<Dictionary<string, List<MedRecord.SpRecordCategory>>> GetInMedicalRecordInfodic(string patid, string isInludeDate, [Header("Authorization")]string authorization);
        //(1.7.3.091105)
        /// <summary>
        /// 获取住院病人护理计划信息
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Get("/api/Professional/Apicis/GetNursePlan?patId={patId}")]
        Task<dbApiMessage<List<NursePlanEntity>>> GetNursePlan(string patId, [Header("Authorization")]string authorization);
        /// <summary>
        /// 护理文件列表(1.7.3.091106(1))
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="documentcode"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Get("/api/Professional/ApiNurse/GetDocumentList?patId={patId}&documentcode={documentcode}")]
        Task<dbApiMessage<List<NurseDocument>>> GetDocumentList(string patId, string documentcode, [Header("Authorization")]string authorization);

        /// <summary>
        ///  护理文件类型(1.7.3.091106(2))
        /// </summary>
        /// <param name="patId"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Get("/api/Professional/ApiNurse/GetDocumentListByPatid?patId={patId}")]
        Task<dbApiMessage<List<string>>> GetDocumentListByPatid(string patId, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取门诊病人名单 1.7.3.090201[2]
        /// </summary>
        [Get("/api/Professional/ApiCore/GetClinicPatientByDto/?date={date}&ysdm={ysdm}&status={status}&page={page}&pagesize={pagesize}")]
        Task<dbApiMessage<List<ApiClinicPatient>>> GetClinicPatientByDto(string date, string ysdm, string status, string page, string pagesize, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取门诊病人病历 (在线病历【//1.7.3.090203(1)】)
        /// </summary>
        /// <param name="clinicNo"></param>
        /// <param name="resisterNo"></param>
        /// <param name="authorization"></param>
        [Get("/api/professional/apihis/GetMedicalRecord?clinicNo={clinicNo}&registerNo={resisterNo}")]
        Task<dbApiMessage<ApiClinicPatientDetail>> GetPatientOutDetail(string clinicNo, string resisterNo, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取门诊病人体征 1.7.3.090203[1]
        /// </summary>
        [Get("/api/professional/apihis/ReportAction?mzh={mzh}&type={type}&page={page}&pagesize={pagesize}&days={days}&types={types}")]
        Task<dbApiMessage<List<ApiClinicObservation>>> GetClinicPatientObservation(string mzh, int type, string page, string pagesize, int days, string types, [Header("Authorization")]string authorization);
        /// <summary>
        /// 获取门诊病人用药 1.7.3.090203[1]
        /// </summary>
        [Get("/api/professional/apihis/GetMedicationReminder?patid={mzh}")]
        Task<dbApiMessage<List<ApiClinicAdvice>>> GetClinicPatientRecipe(string mzh, [Header("Authorization")]string authorization);


        /// <summary>
        /// 获取预约列表(1.7.3.090601)
        /// </summary>
        [Get("/api/Professional/ApiHis/GetClinicAppointment/?doctorid={doctorid}&pagesize={pagesize}&page={page}")]
        Task<dbApiMessage<List<ApiAppointment>>> GetAppointment(string doctorid, string pagesize, string page, [Header("Authorization")]string authorization);

        /// <summary>
        /// 关注病人单个添加 1.7.3.090901[1]
        /// </summary>
        [Post("/api/professional/ApiAttentionPatient/AttentionPatientAdd")]
        Task<dbApiMessage<List<PatientFavor>>> AttentionPatientAdd([Body]List<PatientFavor> favorEntity, [Header("Authorization")]string authorization);

        /// <summary>
        /// 关注病人单个取消 1.7.3.090901[2]
        /// </summary>
        [Post("/api/professional/ApiAttentionPatient/AttentionPatientdelete")]
        Task<dbApiMessage<string>> AttentionPatientdelete([Body]List<PatientFavor> favorEntity, [Header("Authorization")]string authorization);

        /// <summary>
        /// 关注病人列表 1.7.3.090902
        /// </summary>
        [Get("/api/professional/ApiAttentionPatient/GetAttentionPatient")]
        Task<dbApiMessage<List<PatientFavor>>> GetAttentionPatient([Header("Authorization")]string authorization);
        /// <summary>
        /// Takes only the Authorization header and returns the response body as a raw string rather
        /// than a dbApiMessage. The caller decides how to read it.
        /// </summary>
        [Get("/Api/Professional/FollowUp/GetToken?")]
        Task<string> GetVisitPatientToken([Header("Authorization")]string authorization);
        /// <summary>
        /// Sends the PatientVisitEntity as the request body through Refit's configured serializer
        /// and also returns the raw body string.
        /// </summary>
        [Post("/Api/Professional/FollowUp/PutVisitPatient")]
        Task<string> PutVisitPatient([Body]PatientVisitEntity visitPatients, [Header("Authorization")]string authorization);

    }
}
