/*
 * Loads a doctor's outpatient schedule for a date range into an observable collection for binding.
 * GetEmploySchedule shows a loading dialog while the Refit call runs, replaces the collection's
 * contents, maps any exception to resultFlag, and always raises RefreshDataEvent.
 */
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Refit;

namespace PocketDoctor
{
    /// <summary>
    /// 门诊排班
    /// </summary>
    public class PatientScheduViewModel
    {
        public delegate void RefreshDataDelegate();
        public event RefreshDataDelegate RefreshDataEvent;

        public ObservableCollection<ApiPatientSchedu> schedus { get; set; }
        /// <summary>
        /// 请求结果标志 0成功 1未授权 2网关超时 3连接失败 4其他错误
        /// </summary>
        public int resultFlag { get; set; }

        /// <summary>
        /// Refit client built once per view model on the shared client from
        /// AppGlobal.GetHttpclient.
        /// </summary>
        IEmployScheduleApi employScheduleApi = RestService.For<IEmployScheduleApi>(AppGlobal.GetHttpclient());

        public PatientScheduViewModel()
        {
            schedus = new ObservableCollection<ApiPatientSchedu>();
        }

        /// <summary>
        /// 获取医生排班
        /// </summary>
        /// <param name="kssj">开始日期 yyyyMMdd</param>
        /// <param name="jzsj">截止日期 yyyyMMdd</param>
        /// <param name="ysdm">医生代码</param>
        public async void GetEmploySchedule(string kssj, string jzsj, string ysdm)
        {
            resultFlag = (int)ErrorCode.success;
            try
            {
                // The dialog is disposed when the using block ends, also on an exception, before
                // RefreshDataEvent is raised.
                using (UserDialogs.Instance.Loading("加载中"))
                {
                    var result = await employScheduleApi.GetEmploySchedule(kssj, jzsj, ysdm, AppGlobal.UA, AppGlobal.Token);
                    // Cleared only after the call returns, so a failed request leaves the old
                    // schedule; a null result leaves the collection empty.
                    schedus.Clear();
                    if (result != null)
                    {
                        foreach (ApiPatientSchedu item in result)
                        {
                            schedus.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                resultFlag = ApiResultFlag.Of(ex);
            }
            finally
            {
                RefreshDataEvent?.Invoke();
            }
        }
    }
}
