/*
 * Shows the signed-in doctor's outpatient schedule for one month starting today. The constructor
 * takes the doctor code from the first stored user, builds yyyyMMdd begin and end strings, binds
 * the list to the view model's schedus and starts the fetch. The view model reports back through
 * RefreshDataEvent, whose handler either shows the rows or turns the error code into a toast,
 * sending unauthorized users to the login page. Taps and selections are cleared at once, so rows
 * never stay highlighted.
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
	public partial class OutPatientSchedu : ContentPage
    {
		List<dbUserInfo> UserInfo;
		dbUserInfo userInfo;
        string ysdm;
        string btime = "";
        string etime = "";

		PatientScheduViewModel viewmodel;
        public OutPatientSchedu()
        {
            InitializeComponent();
			UserInfo = App.Database.GetUserInfo();
			// Needs at least one stored user row, or the indexing throws; the first row's Code
			// becomes the doctor code for the query.
			userInfo = UserInfo[0];
            ysdm = userInfo.Code;
            //初始化时间
            DateTime datetime=DateTime.Now;
            btime=datetime.ToString("yyyyMMdd");
            // AddMonths clamps to the last day of a shorter month, so a start on the 31st can end
            // on the 30th or earlier.
            etime=datetime.AddMonths(1).ToString("yyyyMMdd");
            this.listview_day.SeparatorVisibility = SeparatorVisibility.None;
			viewmodel =new PatientScheduViewModel();
			this.BindingContext = viewmodel;

			viewmodel.RefreshDataEvent+=Viewmodel_RefreshDataEvent;


            // Built from fixed substring positions of the yyyyMMdd strings; only the start year is
            // shown, so a range that crosses into a new year shows no end year.
            this.lab_title.Text = btime.Substring(0, 4) + "年" + btime.Substring(4, 2) + "月" + btime.Substring(6, 2) + "日-"
                + etime.Substring(4, 2) + "月" + etime.Substring(6,2)+"日";

			//设置使用模版
            this.listview_day.ItemTemplate = new DataTemplate(typeof(OutPatientScheduCellView));

			// Resolves against the view model, because BindingContext is set above.
			this.listview_day.SetBinding(ListView.ItemsSourceProperty, "schedus");

            this.listview_day.ItemTapped += (sender, args) => {   //这里会返回 点击的这一项  
                this.listview_day.SelectedItem = null;
            };

            this.listview_day.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null) return; //ItemSelected is called on deselection, which results in SelectedItem being set to null
                else this.listview_day.SelectedItem = null;

            };

			// The refresh handler is already attached at this point, so a completion raised by
			// this call still reaches it.
			viewmodel.GetEmploySchedule(btime, etime, ysdm);

        }

		void Viewmodel_RefreshDataEvent()
        {
			if (viewmodel.resultFlag == (int)ErrorCode.success)
			{
				// A successful but empty result leaves whatever source the list already had.
				if (viewmodel.schedus.Count != 0)
				{
					listview_day.ItemsSource = viewmodel.schedus;
				}
			}
			else
			{
				if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
				{
					ShowToast(ToastNotificationType.Error, "用户登陆异常,请重新登陆");
					// Neither the toast nor the navigation is awaited, so the handler returns at
					// once.
					Navigation.PushAsync(new LoginPage());
				}
				else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
				{
					ShowToast(ToastNotificationType.Error, "网络请求超时");
				}
				else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
				{
					ShowToast(ToastNotificationType.Error, "获取数据失败");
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
            // The toast title is the lowercased type name after a fixed prefix, so Error gives "操作
            // error"; it shows for one second.
            var notificator = DependencyService.Get<IToastNotificator>();

            await notificator.Notify(type, "操作 " + type.ToString().ToLower(), msg,
                TimeSpan.FromSeconds(1));
        }

    }
}
