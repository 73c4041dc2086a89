/*
 * Backs the patient-management menu with a fixed list of function entries and a list of followed
 * patients. The entries are built once in the constructor; GetPatientFavor fetches followed
 * patients from the server, replacing both the bound list and the local database copy. Each fetch
 * ends by raising RefreshDataEvent, and the page reads resultFlag to tell success from failure.
 */
using System;
using System.Collections.ObjectModel;
using Refit;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
    /// <summary>
    /// 患者管理菜单：功能列表和关注病人
    /// </summary>
    public class PatientMenuViewModel
    {
        public delegate void RefreshDataDelegate();
        public event RefreshDataDelegate RefreshDataEvent;

        /// <summary>
        /// Public so pages can post use logs through the same service.
        /// </summary>
        public ApplicationService applicationService = new ApplicationService();

        public ObservableCollection<NavEntity> list_top { get; set; }
        public ObservableCollection<PatientFavorEntity> list_patientfavor { get; set; }
        /// <summary>
        /// 请求结果标志 0成功 1未授权 2网关超时 3连接失败 4其他错误
        /// </summary>
        public int resultFlag { get; set; }

        /// <summary>
        /// One Refit client per view model instance, built on the shared client from
        /// AppGlobal.GetHttpclient.
        /// </summary>
        IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());

        public PatientMenuViewModel()
        {
            list_top = new ObservableCollection<NavEntity>();
            foreach (MenusTool menu in MenusTool.GetListPatientManager())
            {
                list_top.Add(new NavEntity(menu.MenuIcon, menu.MenuTitle, menu.MenuJump));
            }
            // Appended after the menus from MenusTool, so it is always the last entry and has no
            // icon.
            list_top.Add(new NavEntity("", "我的交接班", "left_liebiao"));
            list_patientfavor = new ObservableCollection<PatientFavorEntity>();
        }

        /// <summary>
        /// 获取关注病人
        /// </summary>
        public async void GetPatientFavor()
        {
            // Reset first so a success after an earlier failure reports 0.
            resultFlag = (int)ErrorCode.success;
            try
            {
                var result = await patientCenterApi.GetAttentionPatient(AppGlobal.Token);
                // When the response or its Result is null, the list and the database keep their
                // previous patients.
                if (result != null && result.Result != null)
                {
                    list_patientfavor.Clear();
                    // The local copy is cleared and refilled alongside the list, so both hold the
                    // same patients after a successful fetch.
                    App.Database.ClearPatientFavor();
                    foreach (PatientFavor item in result.Result)
                    {
                        list_patientfavor.Add(new PatientFavorEntity(item));
                        App.Database.SavePatientFavor(item.ParseTodb());
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is turned into one of the resultFlag codes instead of being
                // rethrown.
                resultFlag = ApiResultFlag.Of(ex);
            }
            finally
            {
                // Raised in every case, success or failure, so the page always gets a chance to
                // update.
                RefreshDataEvent?.Invoke();
            }
        }
    }
}
