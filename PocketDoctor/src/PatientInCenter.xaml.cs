/*
 * Inpatient list page with two segments: the doctor's own patients and patients in a chosen
 * department. The constructor loads the user's permitted departments from the local database into
 * a code-to-name map and picks a default department: the first permitted one, replaced by the last
 * saved choice if that is still permitted. pageLoadPatientIn builds the segment control and the
 * list, but the list joins layout_content only when the view model raises RefreshDataEvent.
 * Switching segments reloads patients and posts a usage log. The department segment adds a toolbar
 * button that opens an action sheet to change the department and saves the choice per user.
 */
using System;
using System.Collections.Generic;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Ralnerex.Core;
using XLabs.Forms.Controls;

namespace PocketDoctor
{
	public partial class PatientInCenter : ContentPage
    {

		SegmentControl seg_controls;
		PatientCenterViewModel viewmodel;
		ExListView listview_patient;
		bool isLoading;
		/// <summary>
		/// Order matters: changeSelected treats index 0 as own patients and index 1 as the
		/// department view.
		/// </summary>
		private List<string> seglist_hosp = new List<string>() { "我的患者", "我的科室" };
        private string defaultDeptCode = "";
        private string defaultDeptName = "";
        /// <summary>
        /// Kept in database order; it supplies the first-row default and the action-sheet entries.
        /// </summary>
        List<dbUserDeptPermissions> listUserDept;
  
        /// <summary>
        /// Maps department code to name; for a repeated code the first name seen is kept, because
        /// later duplicates are skipped.
        /// </summary>
        private Dictionary<string, string> dicUserDept;
		private string currentTitle;
		private string defaultTitle;
        string lastSelectDept = "";
		ToolbarItem item;

        public PatientInCenter()
        {
            InitializeComponent();
            //设置该页面的标题
            defaultTitle = "我的患者";
            this.Title = defaultTitle;
            viewmodel = new PatientCenterViewModel("hosp", "", "");
            viewmodel.GetDeptinfo();


            listUserDept = new List<dbUserDeptPermissions>();
            dicUserDept = new Dictionary<string, string>();

            // Replaces the empty list created above with the database rows.
            listUserDept = App.Database.GetUserDept();

            lastSelectDept = App.Database.GetUserSelectDept(AppGlobal.CurrentUserNo);
            //设置默认科室
            if (listUserDept != null && listUserDept.Count > 0)
            {
                defaultDeptCode = listUserDept[0].DeptCode;
                defaultDeptName = listUserDept[0].DeptName;
            }

            foreach (var m in listUserDept)
            {
                if (!dicUserDept.ContainsKey(m.DeptCode))
                {
                    dicUserDept.Add(m.DeptCode, m.DeptName);
                }
            }
            //设置上次选择的科室
            if (lastSelectDept.Length > 0 && dicUserDept.ContainsKey(lastSelectDept))
            {
                defaultDeptCode = lastSelectDept;
                defaultDeptName = dicUserDept[lastSelectDept];
            }

            // Subscribed before the UI is built, so results from later GetPatients calls reach
            // RefreshHandler.
            viewmodel.RefreshDataEvent += RefreshHandler;
            //绑定viewmodel数据
            this.BindingContext = viewmodel;

            pageLoadPatientIn();
        }
       
        private void pageLoadPatientIn()
        {

            seg_controls = new SegmentControl();
			seg_controls.IsVisible = true;
            seg_controls.TintColor = Color.FromHex("#1DCBF0");

            foreach (var seg in seglist_hosp)
            {
                seg_controls.AddSegment(seg);
            }
            // Set before SelectedSegmentChanged is attached, so this initial selection never runs
            // changeSelected.
            seg_controls.SelectedSegment = 0;
			defaultTitle = "我的患者";
            seg_controls.SelectedSegmentChanged += (obj, segmentIndex) =>
            {
				changeSelected(segmentIndex);
            };
            layout_patient.Children.Add(seg_controls);

			//添加listview
            listview_patient = new ExListView() { RowHeight = 60,HeightRequest=600, 
                BackgroundColor=Color.White};
			//设置使用模版
			listview_patient.ItemTemplate = new DataTemplate(typeof(PatientInCellView));

			// RefreshHandler also assigns ItemsSource directly, which replaces this binding on the
			// first successful non-empty load.
			listview_patient.SetBinding(ListView.ItemsSourceProperty, "patients_hosp");
			//首先实现列表被点击 事件  
			listview_patient.ItemTapped += async (sender, args) =>
			{  //这里会返回 点击的这一项  
				PatientInEntity p = args.Item as PatientInEntity;

				await Navigation.PushAsync(new PatientInDetail(p));
				listview_patient.SelectedItem = null;
			};

			listview_patient.IsPullToRefreshEnabled = true;
			listview_patient.Refreshing += (sender, e) =>
			{
				// Only acts when patientType is "patientin". The department segment filters by the
				// current default code, while the own-patients segment passes an empty code.
				switch (viewmodel.patientType)
				{
					case "patientin":
						viewmodel.RefreshCurrent("in", seg_controls.SelectedSegment == 1 ? defaultDeptCode : "", "");
						break;
				}
				// Cleared straight after the reload is started, so the spinner does not wait for
				// the result.
				listview_patient.IsRefreshing = false;
			};
        }

		/// <summary>
		/// async void, because it runs from the segment event; the usage-log posts are awaited only
		/// after each patient fetch has been started.
		/// </summary>
		async void changeSelected(int segmentIndex)
		{
			switch (segmentIndex)
            {
               
                case 0:
					defaultTitle = "我的患者";
					this.Title = defaultTitle;
					// Cleared on every switch, so the department button is dropped for segment 0
					// and is never duplicated for segment 1.
					this.ToolbarItems.Clear();
                    viewmodel.GetPatients(AppGlobal.CurrentUserNo, "", "");
                    await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院", "我的患者", "", "");
                    break;
                case 1:

					defaultTitle = "我的科室";
					this.ToolbarItems.Clear();
					this.Title = defaultTitle + "-" + defaultDeptName;

                    //绑定科室选择checklistview窗口
                    string[] useritems = new string[listUserDept.Count];
                    for (int i = 0; i < listUserDept.Count; i++)
                    {
                        useritems[i] = listUserDept[i].DeptName;
                    }

					item = new ToolbarItem();
					item.Text =defaultDeptName;
					item.Command = new Command(async () =>
					{
						var action = await DisplayActionSheet("选择科室", "取消", null, useritems);
                        if (action != null && action != "取消")
                        {
                            // Reverse lookup by name over the map. If two codes share a name, the
                            // last match found wins.
                            foreach (KeyValuePair<string, string> k in dicUserDept)
                            {
                                if (k.Value == action)
                                {
                                    defaultDeptCode = k.Key;
                                }
                            }
                            defaultDeptName = action;
					
							// item is a field that is reassigned each time segment 1 is chosen;
							// the command updates whichever button is current.
							if (item != null)
							{
								item.Text = action;

							}

							this.Title = defaultTitle + "-" + defaultDeptName;
                            //搜索出当科室的病人
							viewmodel.GetPatients(AppGlobal.CurrentUserNo, defaultDeptCode, "");

                            //保存用户所搜索的科室
                            App.Database.SaveUserSelectDept(AppGlobal.CurrentUserNo, defaultDeptCode);

                            await viewmodel.applicationService.PostModuleUseLog("患者管理－我的科室", "切换科室",
                                defaultDeptName + " " + defaultDeptCode, "");
                        }


					});
					this.ToolbarItems.Add(item);

                    // The first department load uses the current default, which is the saved or
                    // first permitted department.
                    viewmodel.GetPatients(AppGlobal.CurrentUserNo, defaultDeptCode, "");
                    await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院", "我的科室", "", "");
                    break;

            }
		}

        /// <summary>
        /// 首页数据加载方法委托
        /// </summary>
        private void RefreshHandler()
        {
            // Only "patientin" results are examined; for any other type the handler goes straight
            // to adding the list.
            switch (viewmodel.patientType)
            {
                case "patientin":
                    if (viewmodel.resultFlag == (int)ErrorCode.success)
                    {
                        // An empty success result leaves the previous rows on screen.
                        if (viewmodel.patients_hosp.Count != 0)
                        {
                            listview_patient.ItemsSource = viewmodel.patients_hosp;
                        }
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

                    break;
            }
            // Runs after every refresh event, whatever the outcome, putting the list into the page
            // layout.
            layout_content.Children.Add(listview_patient);
        }

        /// <summary>
        /// 错误消息提醒
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // Same toast helper as on the other pages: a one-second toast titled with the
            // lowercased type name.
            var notificator = DependencyService.Get<IToastNotificator>();

            await notificator.Notify(type, "操作 " + type.ToString().ToLower(), msg,
                TimeSpan.FromSeconds(1));
        }

    }
}
