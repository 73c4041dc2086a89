/*
 * Shows the signed-in doctor's patient appointments in a paged, pull-to-refresh list and opens an
 * appointment statistics page for the loaded date range. PatientCenterViewModel fetches the data
 * and raises RefreshDataEvent. RefreshDataEventHandler then fills the list, records the minimum
 * and maximum appointment dates, or maps the viewmodel's result code to a toast or the login page.
 * Scrolling to the last row calls LoadItems for the next page, guarded by isLoading.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Refit;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class PatientAppointment : ContentPage
	{
        List<dbUserInfo> UserInfo;
        /// <summary>
        /// Assumes at least one stored user; the doctor code from the first one becomes ysdm for
        /// the statistics page.
        /// </summary>
        dbUserInfo userInfo;

        string ysdm;

        PatientCenterViewModel viewmodel;

        private bool isLoading = false;

        /// <summary>
        /// Set only after a successful load with rows; until then the statistics toolbar item does
        /// nothing but log.
        /// </summary>
        private bool isExistData = false;

        string startDate;

        string endDate;

        ToolbarItem tool_Statistics;

        public PatientAppointment()
        {
            InitializeComponent();

            this.Title = "我的预约";

            UserInfo = App.Database.GetUserInfo();
            userInfo = UserInfo[0];

            ysdm = userInfo.Code;

            // Only the string-argument constructor gives this item a Command.
            this.tool_Statistics = new ToolbarItem
            {
                Text = "预约统计",
                Order = ToolbarItemOrder.Primary
            };

            this.ToolbarItems.Add(tool_Statistics);
        }

        /// <summary>
        /// The type argument is not read; the viewmodel is always created for "appoint". this()
        /// must run first so the toolbar item exists before its command is set.
        /// </summary>
        public PatientAppointment(string type) : this()
        {           
            viewmodel = new PatientCenterViewModel("appoint", "", "");

            this.BindingContext = viewmodel;

            viewmodel.RefreshDataEvent += RefreshDataEventHandler;

            this.tool_Statistics.Command = new Command(async () =>
            {
                if (isExistData)
                {
                    this.Navigation.PushAsync(new AppointmentStatistic(ysdm, startDate, endDate));
                }
                // The usage log is posted on every tap, whether or not the statistics page was
                // opened.
                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的预约", "预约统计", "");
            });

            this.listPatient.ItemTemplate = new DataTemplate(typeof(MyAppointmentCellView));

            this.listPatient.SetBinding(ListView.ItemsSourceProperty, "patients_appoint");

            this.listPatient.IsPullToRefreshEnabled = true;

            listPatient.Refreshing += (sender, e) =>
            {
                viewmodel.RefreshCurrent("appoint", "", "");
                // The spinner is cleared as soon as RefreshCurrent returns. Rows reach the list
                // through the RefreshDataEvent handler.
                listPatient.IsRefreshing = false;
            };

            listPatient.ItemAppearing += (sender, e) =>
            {
                if (isLoading || (viewmodel.patients_appoint.Count == 0))
                {
                    return;
                }
                // Rows are matched by ClinicNo with the last loaded row. With 20 rows, the row
                // whose ClinicNo equals that at index 19 triggers the next page.
                if ((e.Item as AppointmentEntity).ClinicNo == viewmodel.patients_appoint[viewmodel.patients_appoint.Count - 1].ClinicNo)
                {
                    LoadItems();
                }
            };
        }


        /// <summary>
        /// Swaps the title to a loading text while the next page is fetched. isLoading blocks
        /// further ItemAppearing triggers until the await completes.
        /// </summary>
        async Task LoadItems()
        {
            isLoading = true;
            this.Title = "加载中";
            await viewmodel.LoadNextPage("appoint", "", "");
            this.Title = "我的预约";
            isLoading = false;
        }


        private void RefreshDataEventHandler()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (viewmodel.patients_appoint.Count != 0)
                {
                    isExistData = true;
                    startDate = viewmodel.minAppointDate;
                    endDate = viewmodel.maxAppointDate;
                    // Fixed 60 units per row, so 15 appointments give a height of 900.
                    this.listPatient.HeightRequest = viewmodel.patients_appoint.Count * 60;

                    this.listPatient.ItemsSource = viewmodel.patients_appoint;
                }
            }
            else
            {
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
                    Navigation.PushAsync(new LoginPage());
                }
                else
                {
                    if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                    {
                        ShowToast(ToastNotificationType.Warning, "网络超时");
                    }
                    else
                    {
                        if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                        {
                            ShowToast(ToastNotificationType.Warning, "网络异常");
                        }
                        else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                        {
                            ShowToast(ToastNotificationType.Warning, "数据获取异常");
                        }
                    }
                }
            }

        }


        /// <summary>
        /// async void, so callers continue without waiting. The toast title is the prefix plus the
        /// lower-cased type, for example "操作 warning", and it shows for one second.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }
    }
}
