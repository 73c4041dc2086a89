/*
 * Builds the patient management menu from two lists. A fixed top list opens the appointment,
 * outpatient, inpatient and shift-handover pages. A list of followed patients opens the inpatient
 * or outpatient detail page according to care type. The page uses a PatientMenuViewModel as its
 * binding context. OnAppearing asks the model for followed patients while logged in, and the model
 * answers by raising RefreshDataEvent, whose handler reads resultFlag and either fills the list or
 * shows an error toast. Each tap also posts a module-use log entry after navigating.
 */
using Acr.UserDialogs;
using PocketDoctor.RestApi.ProductionInterface;
using System;
using Xamarin.Forms;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
	public partial class PatientMenu : ContentPage
	{
		PatientMenuViewModel viewmodel;
		private PatientOutDetailEntity outDetail { get; set; }
		public PatientMenu()
		{
			InitializeComponent();
			// The model is created before initList runs, because initList reads list_top.Count and
			// binds to the model's properties.
			viewmodel = new PatientMenuViewModel();
			BindingContext = viewmodel;
			viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
			initList();
		}
		private void initList()
		{
			listview_top.ItemTemplate = new DataTemplate(typeof(NavCellView));
			listview_top.ItemTapped += async (s, args) =>
			{
				if (args.Item != null)
				{
					var temp_entity = (NavEntity)args.Item;
					// Navigation is chosen by matching the entry's Chinese display name exactly,
					// so these cases must match the names the view model puts in list_top.
					switch (temp_entity.Contname)
					{
						case "我的预约":
							await Navigation.PushAsync(new PatientAppointment("123"));
							break;
						case "我的门诊":
							await Navigation.PushAsync(new PatientOutCenter());
							break;
						case "我的住院":
							await Navigation.PushAsync(new PatientInCenter());
							break;
						case "我的交接班":
							await Navigation.PushAsync(new PatientChangeShifts());
							break;
						default:
							break;
					}
					// The log entry is posted after the switch, even when the name matched no
					// case.
					await viewmodel.applicationService.PostModuleUseLog("患者管理", temp_entity.Contname, "", "");
				}
				listview_top.SelectedItem = null;
			};
			// The height follows the entry count; for example, 4 entries give 180. It is set once
			// here, so later changes to list_top do not resize the list.
			listview_top.HeightRequest = viewmodel.list_top.Count * 45;
			listview_top.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "list_top");

			listview_content.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "list_patientfavor");
			listview_content.ItemTemplate = new DataTemplate(typeof(PatientFavoCellView));

			listview_content.ItemTapped += async (s, args) =>
			{
				var tag = args.Item as PatientFavorEntity;
				// Only the care types 住院 (inpatient) and 门诊 (outpatient) navigate; any other value
				// only clears the selection and logs the tap.
				if (tag.CareType.Equals("住院"))
				{
					await Navigation.PushAsync(new PatientInDetail(tag.ParseToPatientIn()));
				}
				else if (tag.CareType.Equals("门诊"))
				{
					await Navigation.PushAsync(new PatientOutDetail(tag.ParseToPatientOut()));
				}
				listview_content.SelectedItem = null;
				await viewmodel.applicationService.PostModuleUseLog("患者管理", "关注病人", tag.ClinicNo, tag.PatId);
			};
		}
		/// <summary>
		/// Runs when the view model raises RefreshDataEvent and branches on its resultFlag error
		/// code.
		/// </summary>
		private void Viewmodel_RefreshDataEvent()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success)
			{
				// A null or empty result leaves the previous height and items unchanged.
				if (viewmodel.list_patientfavor != null && viewmodel.list_patientfavor.Count != 0)
				{
					
					// The height grows with the number of followed patients; for example, 3
					// patients give 183.
					listview_content.HeightRequest = viewmodel.list_patientfavor.Count * 61;
					listview_content.ItemsSource = viewmodel.list_patientfavor;
				}
	
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
			{
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");
				// Clearing LoginStatus stops OnAppearing from fetching again until the flag is set
				// back to true.
				AppGlobal.LoginStatus = false;
				Navigation.PushAsync(new LoginPage());
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
			{
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络超时");
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
			{
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "网络异常");
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
			{
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "数据获取异常");
			}
		}
		protected override void OnAppearing()
		{
			//判断登录是否过期
			if (AppGlobal.LoginStatus)
			{
				viewmodel.GetPatientFavor();
			}
			base.OnAppearing();
		}

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			var notice = DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>();
			// Shows a one-second notification whose title is 操作 followed by the lower-cased type
			// name.
			bool tapped = await notice.Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
		}
	}
}
