/*
 * Shows a patient's memo and to-do list loaded by PatientDetailViewModel in "inmemo" mode, with a
 * toolbar command to create a memo and a tap that opens a memo's details. The view model raises
 * RefreshDataEvent, and Viewmodel_RefreshDataEvent maps its resultFlag either to setting the list
 * source or to a toast. An unauthorized result also pushes the login page.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Ralnerex.Framework.Entities;
using Ralnerex.Framework.Patients;
using Ralnerex.Framework.Model;
using PocketDoctor.Common;
using PocketDoctor.Interfaces;
using Refit;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PocketDoctor
{
	public partial class PatientInMemo : ContentPage
	{
		PatientDetailViewModel viewmodel;
		ToolbarItem toolCreateMemo;

		PatientInEntity TagPatient;

		public PatientInMemo ()
		{
			InitializeComponent ();
		}

		public PatientInMemo(string str,PatientInEntity entity):this(){
            this.Title = entity.Name + "*" + entity.PatId + "*" + entity.BedNo;
			this.TagPatient = entity;
			viewmodel=new PatientDetailViewModel("inmemo",entity);
			this.BindingContext = viewmodel;
			viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
			toolCreateMemo = new ToolbarItem ();
			toolCreateMemo.Name = "新建";
			// Each run creates a new add page for this patient's PatId and subscribes
			// SaveOrUpdatehandler before pushing it, so an event that page raises reaches this
			// one.
			toolCreateMemo.Command = new Command ((object c) => {
				PatientMemoAddTemp pat=new PatientMemoAddTemp(TagPatient.PatId);
				pat.saveorupdateevent+=SaveOrUpdatehandler;
				this.Navigation.PushAsync (pat);
			});
			listMemo.ItemTemplate = new DataTemplate (typeof (PatientInMemoCellView));
			listMemo.SetBinding (ExListView.ItemsSourceProperty, "list_memotodo");
            listMemo.ItemTapped += async (object sender, ItemTappedEventArgs args) =>
            {
                PatientInMemoTodoEntity item = args.Item as PatientInMemoTodoEntity;
                // The push is not awaited, so the usage log is posted straight away.
                this.Navigation.PushAsync(new PatientInMemoDetail(item));
                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－多媒体便签", item.Title, this.TagPatient.Name, this.TagPatient.PatId);
            };
		}

		private void Viewmodel_RefreshDataEvent ()
		{
			// resultFlag is compared with ErrorCode values in turn; a value matching none of them
			// does nothing.
			if (viewmodel.resultFlag == (int)ErrorCode.success) {
				// Sets the source when the list is null or non-empty, so an empty list keeps
				// whatever items were shown before.
				if(viewmodel.list_memotodo == null || viewmodel.list_memotodo.Count != 0){
					listMemo.ItemsSource=viewmodel.list_memotodo;
				}
			} else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized) {
				ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");
				this.Navigation.PushAsync( new LoginPage());
			} else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout) {
				ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络超时");
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception) {
				ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络异常");
			} 
			else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception) {
				ShowToast (Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常");
			} 
		}

		private void SaveOrUpdatehandler(){
		}

        /// <summary>
        /// Same toast helper as the other pages: the heading is "操作 " plus the lowercased type,
        /// shown for one second and not awaited by callers.
        /// </summary>
        private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
        {
            var notifier = DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>();
            await notifier.Notify(type, "操作 " + type.ToString().ToLower() , msg, TimeSpan.FromSeconds(1.0));
        }
	}
}
