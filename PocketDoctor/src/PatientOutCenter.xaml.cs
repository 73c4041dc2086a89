/*
 * Outpatient list with two segments: patients still waiting and patients already seen. The
 * constructor creates an "out" view model, hooks RefreshDataEvent, builds the UI, and fetches the
 * first page of waiting patients with the arguments "0" and "20". A segment change sets
 * patientType and refetches with clic_not or clic_yet. Pull-to-refresh and scroll paging both
 * branch on that patientType. When the last row appears, LoadItems fetches the next page, with
 * isLoading blocking overlapping loads. RefreshHandler shows results and adds the list to the
 * layout on success, and otherwise shows a toast.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Ralnerex.Core;
using XLabs.Forms.Controls;
using System.Net.Http;
using Refit;
using XLabs.Ioc;
using System.Net.Http.Headers;
using ModernHttpClient;

namespace PocketDoctor
{
    public partial class PatientOutCenter : ContentPage
    {
		List<dbUserInfo> UserInfo;
		dbUserInfo userInfo;
        private List<string> seglist_patientout = new List<string>() { "当前候诊", "已经就诊" };
        /// <summary>
        /// 分段
        /// </summary>
        SegmentControl seg_controls;
        PatientCenterViewModel viewmodel;
		ExListView listview_patient;
		bool isLoading;

        public PatientOutCenter()
        {
            InitializeComponent();
			UserInfo = App.Database.GetUserInfo();
			// Needs at least one stored user row, or the indexing throws.
			userInfo = UserInfo[0];

            viewmodel = new PatientCenterViewModel("out", string.Empty, string.Empty);

            viewmodel.RefreshDataEvent += RefreshHandler;
            //绑定viewmodel数据
            this.BindingContext = viewmodel;
            pageLoadPatientOut();
            // Uses the same query as segment 0, which matches the initial selection below.
            viewmodel.GetClinicPatients(viewmodel.currentTime, viewmodel.ysdm, viewmodel.clic_not, "0", "20");
        }
        private void pageLoadPatientOut()
        {
          
            seg_controls = new SegmentControl();
            seg_controls.IsVisible = true;
            seg_controls.TintColor = Color.FromHex("#1DCBF0");

            foreach (var seg in seglist_patientout)
            {
                seg_controls.AddSegment(seg);
            }
            // Set before the change handler is attached, so no extra fetch or log runs here.
            seg_controls.SelectedSegment = 0;

            seg_controls.SelectedSegmentChanged += (obj, segmentIndex) =>
            {
                changeSelected(segmentIndex);
            };
            layout_patient.Children.Add(seg_controls);


			//添加listview
			listview_patient = new ExListView() { RowHeight = 60,
                    HeightRequest=600,IsPullToRefreshEnabled=true };
			//设置使用模版
			listview_patient.ItemTemplate = new DataTemplate(typeof(PatientOutCellView));

			//首先实现列表被点击 事件  
            try
            {
            listview_patient.ItemTapped += async (sender, args) =>
            {  //这里会返回 点击的这一项  
                PatientOutEntity patient_temp = args.Item as PatientOutEntity;

                // The usage log, with the patient's name and clinic number, is posted only after
                // the detail page has been pushed.
                await Navigation.PushAsync(new PatientOutDetail(patient_temp));
                listview_patient.SelectedItem = null;

                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊", "病人详情",
                  patient_temp.Name, patient_temp.ClinicNo);
            };
            }
            catch (Exception)
            { }
       //下拉刷新数据
            listview_patient.Refreshing += (sender, e) =>
            {
                // patientType "patientoutn" maps to "outn" and "patientouty" to "outy"; any other
                // value refreshes nothing.
                switch (viewmodel.patientType)
                {
                    case "patientoutn":
                        viewmodel.RefreshOutCurrent("outn", "", "");
                        break;
                    case "patientouty":
                        viewmodel.RefreshOutCurrent("outy", "", "");
                        break;
                }
                listview_patient.IsRefreshing = false;
            };

		 listview_patient.ItemAppearing += (sender, e) =>
			{
				// Skips the check while a page is loading or when the list is empty, since there
				// is then no last row to compare.
				if (isLoading || viewmodel.patientout_ent.Count==0)
					return;

				// The last row is detected by ClinicNo. Example: with 20 rows, the row whose
				// ClinicNo equals row 20's triggers loading, so an earlier row sharing that number
				// would trigger it too.
				if ((e.Item as PatientOutEntity).ClinicNo == viewmodel.patientout_ent[viewmodel.patientout_ent.Count-1].ClinicNo)
				{
					 // Not awaited, but LoadItems sets isLoading before its first await, so rows
					 // that appear afterwards are ignored until the page arrives.
					 LoadItems();
				}
			};
        }

		async Task LoadItems()
		{
			isLoading = true;
			// The title shows a loading message while the next page is fetched and is then reset
			// to the fixed outpatient title.
			this.Title = "加载中";
            switch (viewmodel.patientType)
            {
                case "patientoutn":
                     await viewmodel.LoadNextOutPage("outn", "", "");
                    break;
                case "patientouty":
                     await viewmodel.LoadNextOutPage("outy", "", "");
                    break;
            }
			this.Title = "我的门诊";
			isLoading = false;
		}

		async void changeSelected(int segmentIndex)
		{
			switch (segmentIndex)
            {
                case 0:
                    // Set before the fetch so that later refresh and paging calls use the matching
                    // waiting or seen status.
                    viewmodel.patientType = "patientoutn";
                    viewmodel.GetClinicPatients(viewmodel.currentTime, viewmodel.ysdm, viewmodel.clic_not, "0", "20");
                    await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊", "当前候诊", "", "");

                    break;
                case 1:
                    viewmodel.patientType = "patientouty";
                    viewmodel.GetClinicPatients(viewmodel.currentTime, viewmodel.ysdm, viewmodel.clic_yet, "0", "20");
                    await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊", "已经就诊", "", "");
                    break;

            }
		}
        private void RefreshHandler()
        {
            // Only a success result reaches the step that adds the list to the layout; an empty
            // success keeps the previous source.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (viewmodel.patientout_ent.Count != 0)
                {
                    listview_patient.ItemsSource = viewmodel.patientout_ent;
                }
                layout_content.Children.Add(listview_patient);
            }
            else
            {
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                    Navigation.PushAsync(new LoginPage());
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                {
                    ShowToast(ToastNotificationType.Error, "网络超时");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                {
                    ShowToast(ToastNotificationType.Error, "网络异常");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                {
                    ShowToast(ToastNotificationType.Error, "数据获取异常");
                }
            }
        }

        /// <summary>
        /// 错误消息提醒
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // One-second toast; its title is the lowercased type name after a fixed prefix.
            var notificator = DependencyService.Get<IToastNotificator>();

            await notificator.Notify(type, "操作 " + type.ToString().ToLower(), msg,
                TimeSpan.FromSeconds(1));
        }

    }
}
