/*
 * Refit contract for consultation lists and details. The four list calls are paged by page and
 * pagesize and filtered by applystatus. They cover consultations applied for by a department,
 * applied to the user, invited to the user, or invited to a department. The detail call takes zyh
 * and conno and returns a list of ApiConsultationDetail.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralnerex.Framework;
using Refit;

namespace PocketDoctor
{
    /// <summary>
    /// Most methods add a caller-supplied User-Agent header next to Authorization, but
    /// GetMobileConsultationInvitedToMe takes none. For example, GetMobileConsultationApplyToMe(2,
    /// 20, s, ua, token) requests
    /// ...GetMobileConsultationApplyToMe?page=2&amp;pagesize=20&amp;applystatus=s. The department
    /// calls also put deptcode and deptname, URL-encoded, in the query.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IEmployConsultationApi
    {
        /// <summary>
        /// 获取本人科室申请的会诊
        /// </summary>
        [Get("/api/Professional/ApiMobileConsult/GetMyDeptMobileConsultation?deptcode={deptcode}&deptname={deptname}&page={page}&pagesize={pagesize}&applystatus={applystatus}")]
        Task<dbApiMessage<List<ApiConsultation>>> GetMyDeptMobileConsultation(string deptcode, string deptname, int page, int pagesize, string applystatus, [Header("User-Agent")]string ua, [Header("Authorization")]string authorization);
        /// <summary>
        /// 获取本人被邀约的会诊
        /// </summary>
        [Get("/api/Professional/ApiMobileConsult/GetMobileConsultationApplyToMe?page={page}&pagesize={pagesize}&applystatus={applystatus}")]
        Task<dbApiMessage<List<ApiConsultation>>> GetMobileConsultationApplyToMe(int page, int pagesize, string applystatus, [Header("User-Agent")]string ua, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取本人被邀约的会诊
        /// </summary>
        [Get("/api/Professional/ApiMobileConsult/GetMobileConsultationInvitedToMe?page={page}&pagesize={pagesize}&applystatus={applystatus}")]
        Task<dbApiMessage<List<ApiConsultation>>> GetMobileConsultationInvitedToMe(int page, int pagesize, string applystatus, [Header("Authorization")]string authorization);
        /// <summary>
        /// 获取我科室被邀请的会诊
        /// </summary>
        [Get("/api/Professional/ApiMobileConsult/GetMyDeptMobileConsultationInvited?deptcode={deptcode}&deptname={deptname}&page={page}&pagesize={pagesize}&applystatus={applystatus}")]
        Task<dbApiMessage<List<ApiConsultation>>> GetMyDeptMobileConsultationInvited(string deptcode, string deptname, int page, int pagesize, string applystatus, [Header("User-Agent")]string ua, [Header("Authorization")]string authorization);
        /// <summary>
        /// 获取会诊申请详情
        /// </summary>
        [Get("/api/Professional/ApiMobileConsult/GetMobileApply?zyh={zyh}&conno={conno}")]
        Task<dbApiMessage<List<ApiConsultationDetail>>> GetConsultationApplyDetail(string zyh, string conno, [Header("User-Agent")]string ua, [Header("Authorization")]string authorization);
    }
}
