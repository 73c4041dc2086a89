/*
 * Page listing a clinic patient's examination ("jc") or lab test ("jy") reports. The view model
 * loads the list and raises RefreshDataEvent, where a success result fills the list view and error
 * codes show toasts. Tapping a report signs its number with HMAC-SHA256 through a platform
 * service, opens the matching report page in a WebViewShow, and then logs the module use.
 */
using System;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Xamarin.Forms;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{	
	public partial class PatientOutObservation : ContentPage
	{
		private PatientDetailViewModel viewmodel;
		private PatientOutEntity TagPatient;

		private string currentpage;
		public PatientOutObservation ()
		{
			InitializeComponent ();
		}

		public PatientOutObservation (PatientOutEntity entity, string type, string title) : this()
		{

			this.TagPatient = new PatientOutEntity ();
			// Any type other than "jc" or "jy" leaves the title unset and currentpage null, which
			// then shows as empty text in the usage log.
			if (type.Equals ("jc")) {
				currentpage = "检查";
				this.Title = entity.Name + "*" + entity.ClinicNo + "*检查";
			} else if (type.Equals ("jy")) {
				currentpage = "检验";
				this.Title = entity.Name + "*" + entity.ClinicNo + "*检验";

			}
			this.TagPatient = entity;
			viewmodel = new PatientDetailViewModel (type, entity);
			this.BindingContext = viewmodel;
			viewmodel.RefreshDataEvent +=Viewmodel_RefreshDataEvent;

			listview_observa.ItemTemplate = new DataTemplate (typeof(PatientOutObserCellView));
			listview_observa.ItemTapped +=Listview_observa_ItemTapped;
		}

		private async void Listview_observa_ItemTapped (object sender, ItemTappedEventArgs e)
		{
			var entityTemp = (ApiClinicObservation)e.Item;

			var shaHelper = DependencyService.Get<ISHAHelper> ();
			string sign = shaHelper.HMACSHA256Helper (entityTemp.ReportNum, "HMAC_KEY_PLACEHOLDER");
			// Flag picks the URL template: 1 lab report, 2 examination report with the study UID,
			// 3 microbiology; any other flag opens nothing but still clears the selection and
			// logs.
			switch (entityTemp.Flag) {
			case 1://检验报告;
				string jianyanurl = AppGlobal.Host + string.Format (AppGlobal.patient_clinicjy, entityTemp.ReportNum, sign);
				await Navigation.PushAsync (new WebViewShow (jianyanurl, "检验详情-" + entityTemp.ReportName, "webpage"));
				break;
			case 2://检查报告
				string jianchaurl = AppGlobal.Host + string.Format (AppGlobal.patient_incheckurl, entityTemp.ReportNum, "", "", entityTemp.studyUID, sign);
				await Navigation.PushAsync (new WebViewShow (jianchaurl, "检查详情-" + entityTemp.ReportName, "webpage"));
				break;
			case 3://微生物
				string weishengwuurl = AppGlobal.Host + string.Format (AppGlobal.patient_clinicwsw, entityTemp.ReportNum, sign);
				await Navigation.PushAsync (new WebViewShow (weishengwuurl, "微生物详情-" + entityTemp.ReportName, "webpage"));
				break;
			}

			// Clearing the selection lets the same row be tapped again.
			this.listview_observa.SelectedItem = null;

			await viewmodel.applicationService.PostModuleUseLog ("患者管理－我的门诊－病人详情－" + currentpage, currentpage + "详情", this.Title, TagPatient.ClinicNo);

		}

		private void Viewmodel_RefreshDataEvent ()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success) {
				// A successful but empty result leaves the previous item source in place.
				if (viewmodel.patientout_observation.Count > 0) {
					listview_observa.ItemsSource = viewmodel.patientout_observation;
				}
			} else if(viewmodel.resultFlag == (int)ErrorCode.unauthorized){
				// An unauthorized result also pushes the login page on top of this one.
				ShowToast (ToastNotificationType.Error, "用户未登录或授权过期");
				Navigation.PushAsync (new LoginPage ());

			}else if(viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout){
				ShowToast (ToastNotificationType.Error, "网络超时");

			}else if(viewmodel.resultFlag == (int)ErrorCode.Other_Exception){
				ShowToast (ToastNotificationType.Error, "网络异常");

			}else if(viewmodel.resultFlag == (int)ErrorCode.General_Exception){
				ShowToast (ToastNotificationType.Error, "数据获取异常");
			}
		}


		private async void ShowToast (ToastNotificationType type, string msg)
		{
			await DependencyService.Get<IToastNotificator> ().Notify (type, @"操作 " + type.ToString ().ToLower (), msg, TimeSpan.FromSeconds (1.0));
		}
	}
}
