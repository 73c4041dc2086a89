/*
 * Lists a hospitalised patient's reports, with one segment per report kind. Switching segment sets
 * reportCurrent and asks the view model for that kind. Its RefreshDataEvent lands in
 * refreshHandler, which fills the list or shows an error toast. Scrolling to the last item loads
 * the next page, pull-to-refresh reloads the current kind, and tapping a report opens its signed
 * detail URL, with segment changes and taps posted to the usage log.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Refit;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Forms.Controls;
using Ralnerex.Framework;
using Ralnerex.Framework.MedAdvice;
using Ralnerex.Framework.MedReport;
using Ralnerex.Framework.Model;
using Ralnerex.Core;

namespace PocketDoctor
{
	public partial class PatientInReport : ContentPage
	{	
		PatientDetailViewModel viewmodel;
		PatientInEntity TagPatient;
		SegmentControl seg_control;
		List<string> seg_list = new List<string> { "检验", "检查", "微生物" };
		bool isLoading;
		public PatientInReport ()
		{
			InitializeComponent ();
		}

		public PatientInReport (PatientInEntity entity) : this ()
		{			
			this.Title = entity.Name + "*" + entity.PatId + "*" + entity.BedNo;
			viewmodel = new PatientDetailViewModel ("inreport", entity);
			viewmodel.RefreshDataEvent += new PatientDetailViewModel.RefreshDataDelegate (refreshHandler);
			// Agrees with SelectedSegment 0 below, so the initial state matches the first segment.
			viewmodel.reportCurrent = "检验";


			this.TagPatient = entity;
			seg_control = new SegmentControl ();
			seg_control.IsVisible = true;
			seg_control.TintColor = Color.FromHex ("1DCBF0");
			seg_control.SelectedSegment = 0;
			foreach (var m in seg_list) {
				seg_control.AddSegment (m);
			}
			seg_control.SelectedSegmentChanged += async (object sender, int e) => {
				// The segment index picks the third argument: index 0 passes "1", 1 passes "2" and
				// 2 passes "3", the same values the Flag switch uses when a report is tapped.
				switch (e) {
				case 0:
					viewmodel.reportCurrent = "检验";
					viewmodel.GetPatientInReport ("2", entity.PatId, "1", 1, 20, "", "");
					await viewmodel.applicationService.PostModuleUseLog ("患者管理－我的住院－患者详情－报告", "检验", TagPatient.Name, TagPatient.PatId);
					break;
				case 1:			
					viewmodel.reportCurrent = "检查";
					viewmodel.GetPatientInReport ("2", entity.PatId, "2", 1, 20, "", "");
					await viewmodel.applicationService.PostModuleUseLog ("患者管理－我的住院－患者详情－报告", "检查", TagPatient.Name, TagPatient.PatId);
					break;
				case 2:			
					viewmodel.reportCurrent = "微生物";
					viewmodel.GetPatientInReport ("2", entity.PatId, "3", 1, 20, "", "");
					await viewmodel.applicationService.PostModuleUseLog ("患者管理－我的住院－患者详情－报告", "微生物", TagPatient.Name, TagPatient.PatId);
					break;
				default:
					break;
				}
			};
			layout_parent.Children.Add (seg_control);
			listreport.IsPullToRefreshEnabled = true;
			listreport.Refreshing += (object sender, EventArgs e) => {
				viewmodel.RefreshCurrentInReport ();
				// On iOS the list scrolls back to its first item; IsRefreshing is cleared right
				// after, without waiting for new data.
				if (Device.OS == TargetPlatform.iOS && viewmodel.patient_inreport_all != null && viewmodel.patient_inreport_all.Count > 0) {
					listreport.ScrollTo (viewmodel.patient_inreport_all [0], ScrollToPosition.MakeVisible, false);
				}
				listreport.IsRefreshing = false;
			};

			listreport.ItemAppearing += (object sender, ItemVisibilityEventArgs e) => {
				// isLoading keeps a page load from starting while one is in progress, and an empty
				// or missing list never triggers one.
				if (isLoading || viewmodel.patient_inreport_all == null || viewmodel.patient_inreport_all.Count == 0)
					return;

				// Paging triggers when the appearing item's ReportNum equals the last item's, so
				// an earlier item sharing that number also triggers it.
				if ((e.Item as ApiPatientInReport).ReportNum == viewmodel.patient_inreport_all [viewmodel.patient_inreport_all.Count - 1].ReportNum) {
					// trigger loading more data!
					LoadItems ();
				}
			};
			listreport.ItemTemplate = new DataTemplate (typeof(PatientInReportCellView));
			listreport.SetBinding (ItemsView<Cell>.ItemsSourceProperty, "patient_inreport");
			listreport.ItemTapped += async (object sender, ItemTappedEventArgs e) => {
				// The loading dialog stays up until navigation and the usage log call finish,
				// since both sit inside the using block.
				using (UserDialogs.Instance.Loading("加载中")){
					ApiPatientInReport reportentity = (ApiPatientInReport)e.Item;
					ISHAHelper shHelper = DependencyService.Get<ISHAHelper> ();
					// The report number is signed with HMAC-SHA256 through a platform service, and
					// the signature is passed as the last URL argument.
					var sign = shHelper.HMACSHA256Helper (reportentity.ReportNum, "YOUR_HMAC_KEY");
					string url = "";
					switch (reportentity.Flag) {
					case 1:
						url = AppGlobal.Host + string.Format (AppGlobal.patient_intesturl, reportentity.ReportNum, "", "", sign);
						await Navigation.PushAsync (new WebViewShow (url, TagPatient.Name + "*检验详情", "webpage", false));
						break;
					case 2:
						// Examination URLs also carry the study UID, placed before the signature.
						url = AppGlobal.Host + string.Format (AppGlobal.patient_incheckurl, reportentity.ReportNum, "", "", reportentity.studyUID, sign);
						await Navigation.PushAsync (new WebViewShow (url, TagPatient.Name + "*检查详情", "webpage", false));
						break;
					case 3:
						url = AppGlobal.Host + string.Format (AppGlobal.patient_inmicrourl, reportentity.ReportNum, "", "", sign);
						await Navigation.PushAsync (new WebViewShow (url, TagPatient.Name + "*微生物详情", "webpage", false));
						break;

					// An unknown Flag opens nothing, but the tap is still logged below.
					default:					
						break;
					}
					await viewmodel.applicationService.PostModuleUseLog ("患者管理－我的住院－患者详情－报告", "报告详情 " + reportentity.sqdh + " " + reportentity.ReportName, TagPatient.Name, TagPatient.PatId);
				}
			};
		}

		void refreshHandler ()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success) {
				if (viewmodel.patient_inreport_all.Count != 0) {
					// Sizes the list at 50 units per report, e.g. 12 reports give 600; an empty
					// success result leaves the list as it was.
					listreport.HeightRequest = viewmodel.patient_inreport_all.Count * 50;
					listreport.ItemsSource = viewmodel.patient_inreport_all;
				}
			} else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized) {
				ShowToast (ToastNotificationType.Error, "用户未登录或授权过期");
				Navigation.PushAsync (new LoginPage ());
			} else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout) {
				ShowToast (ToastNotificationType.Error, "网络超时");
			} else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception) {
				ShowToast (ToastNotificationType.Error, "网络异常");
			} else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception) {
				ShowToast (ToastNotificationType.Error, "数据获取异常");
			}
		}

		async Task LoadItems ()
		{
			isLoading = true;
			// The title shows a loading text while the next page is fetched, then is rebuilt from
			// name, patient id and bed number.
			this.Title = "加载中";
			await viewmodel.LoadNextPage ();
			this.Title = TagPatient.Name + "-" + TagPatient.PatId + "-" + TagPatient.BedNo;
			isLoading = false;
		}

		async void ShowToast (ToastNotificationType type, string msg)
		{
			var notificator = DependencyService.Get<IToastNotificator> ();
			// Shows a one-second toast whose heading includes the lower-cased notification type.
			var result = await notificator.Notify (type, "操作 " + type.ToString ().ToLower (), msg, TimeSpan.FromSeconds (1));
		}
	}
}
