/*
 * Refit contract for the contact directory and messaging groups. One set of calls reads contacts,
 * departments, department groups and their duty rosters, plus the current directory version. A
 * second set creates, updates and deletes groups, sends a group message, and keeps a list of
 * common contacts. Every call carries the caller's Authorization header and the fixed
 * ClientVersion header. Each result comes back wrapped in dbApiMessage<T>.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Ralnerex.Framework;

namespace PocketDoctor
{
    /// <summary>
    /// Refit fills each {name} in a route from the parameter with the same name, URL-encoding the
    /// value, so renaming a parameter without its placeholder breaks the method. Deletes are GET
    /// requests, so their keys travel in the query string. For example, DeleteContactGroup(42,
    /// token) requests /api/Professional/ApiQunManager/DelYgQunById?id=42, and CommonContactDelete
    /// sends contactId the same way. SaveContactGroup and CommonContactAdd send their argument as
    /// the serialized body and return the stored result. CommonContactAdd takes a list, so several
    /// contacts go in one request.
    /// </summary>
    [Headers("ClientVersion:V1.7.3.200113")]
    public interface IContactListApi
    {
        /// <summary>
        /// 获取当前科室通讯录信息
        /// </summary>
        [Get("/api/Professional/ApiContact/GetAllContact?speid={speid}")]
        Task<dbApiMessage<List<dbContacts>>> GetAllContact(string speid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取通讯录所有的科室
        /// </summary>
        [Get("/api/Professional/ApiContact/GetAllContactSpes?all={all}")]
        Task<dbApiMessage<List<dbContactsSpecies>>> GetAllContactSpes(string all, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取通讯录科室组
        /// </summary>
        [Get("/api/Professional/ApiContact/GetContactSups?speid={speid}")]
        Task<dbApiMessage<List<dbContactsSup>>> GetContactSups(string speid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取通讯录科室组职位值班表
        /// </summary>
        [Get("/api/Professional/ApiContact/GetContactSupInfos?conid={conid}")]
        Task<dbApiMessage<List<dbContactsSupInfo>>> GetContactSupInfos(string conid, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取当前通讯录的版本号
        /// </summary>
        [Get("/api/Professional/ApiContact/GetCurrentVer?version={version}")]
        Task<dbApiMessage<dbContactsVersion>> GetCurrentVer(string version, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取群组
        /// </summary>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Get("/api/Professional/ApiQunManager/GetYgQunByMemberId")]
        Task<dbApiMessage<List<ApiContactGroup>>> GetContactGroup([Header("Authorization")]string authorization);

        /// <summary>
        /// 添加/修改群组
        /// </summary>
        /// <param name="contactGroup"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Post("/api/Professional/ApiQunManager/SaveYgQun")]
        Task<dbApiMessage<ApiContactGroup>> SaveContactGroup([Body]ApiContactGroup contactGroup, [Header("Authorization")]string authorization);

        /// <summary>
        /// 删除群组
        /// </summary>
        /// <param name="id"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Get("/api/Professional/ApiQunManager/DelYgQunById?id={id}")]
        Task<dbApiMessage<string>> DeleteContactGroup(int id, [Header("Authorization")]string authorization);

        /// <summary>
        /// 群发邮件
        /// </summary>
        /// <param name="messageEntity"></param>
        /// <param name="authorization"></param>
        /// <returns></returns>
        [Post("/api/Professional/ApiQunManager/SendMessage")]
        Task<dbApiMessage<string>> SendGroupMessage([Body]GroupMessageEntity messageEntity, [Header("Authorization")]string authorization);

        /// <summary>
        /// 添加到常用联系人
        /// </summary>
        /// <returns></returns>
        [Post("/api/professional/CommonUser/CommonUserAdd")]
        Task<dbApiMessage<List<ApiCommonContact>>> CommonContactAdd([Body]List<ApiCommonContact> listContact, [Header("Authorization")]string authorization);

        /// <summary>
        /// 删除常用联系人
        /// </summary>
        [Get("/api/professional/CommonUser/CommonUserDelete?contactId={contactId}")]
        Task<dbApiMessage<string>> CommonContactDelete(string contactId, [Header("Authorization")]string authorization);

        /// <summary>
        /// 获取其中常用联系人
        /// </summary>
        [Get("/api/professional/CommonUser/GetCommonUser")]
        Task<dbApiMessage<List<ApiCommonContact>>> GetCommonContacts([Header("Authorization")]string authorization);
    }
}
