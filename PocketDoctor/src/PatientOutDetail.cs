/*
 * Shows one outpatient's details and lets the user follow or unfollow the patient, dial the
 * contact number, and open prescription, lab test or examination pages. The entity constructor
 * chains to the parameterless one for InitializeComponent, then sets up a PatientDetailViewModel,
 * the follow toolbar item and the button handlers. The view model reports back through
 * RefreshDataEvent. RefreshHandler then reads resultFlag. On success it fills the labels from the
 * entity passed in, plus the cost from the loaded detail model. Otherwise it shows an error toast
 * or opens the login page.
 */
using Acr.UserDialogs;
using ModernHttpClient;
using PocketDoctor.RestApi.ProductionInterface;
using System;
using System.Linq;
using Xamarin.Forms;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
	/// <summary>
	/// 门诊病人详情
	/// </summary>
	public partial class PatientOutDetail : ContentPage
	{
		PatientDetailViewModel viewmodel;
		PatientOutEntity TagPatientout;
		PatientOutDetailEntity TagPatientoutDetail = null;
		ToolbarItem bar_fav;
		public PatientOutDetail()
		{
			InitializeComponent();
			var bar_banner = new ToolbarItem {
				Text = "预约"
			};
			bar_banner.Command = new Command(() =>
			{
				Navigation.PushAsync(new Reservation());
			});
		}
		/// <summary>
		/// Chaining to this() runs InitializeComponent first, so the named controls exist before
		/// handlers are attached to them.
		/// </summary>
		public PatientOutDetail(PatientOutEntity entity) : this()
		{
			viewmodel = new PatientDetailViewModel("outdetail", entity);
			BindingContext = viewmodel;

			TagPatientoutDetail = new PatientOutDetailEntity();
			viewmodel.RefreshDataEvent += RefreshHandler;
			TagPatientout = entity;

			Title = TagPatientout.Name;

			string _id = entity.ClinicNo;
			string _name = entity.Name;
			var caredetail_list = App.Database.GetClinicPatients().Where(c => c.ClinicNo == _id
						                      && c.Name == _name).ToList();
			

			// The initial follow state comes from the local favorites table, matched by clinic
			// number only. Any match shows 取消关注 (unfollow); no match shows 关注 (follow).
			int favorCount = App.Database.GetPatientFavor().Where(c => c.ClinicNo == _id).ToList().Count;//标志关注
			bar_fav = new ToolbarItem
			{
				Text = favorCount > 0? "取消关注" : "关注",
			};
			bar_fav.Command = new Command(async () =>
			{
				if (TagPatientout != null)
				{
					// The flag is cleared before the awaited server call, so a second tap during
					// the call does nothing.
					if (bar_fav_IsEnabled)
					{
						bar_fav_IsEnabled = false;
						// The button's current text decides the action, so the text must stay in
						// step with the real follow state.
						if (bar_fav.Text == "关注")
						{
							PatientFavor pat = new PatientFavor(TagPatientout);
							// The text flips only when the call returns nonzero; on zero it stays
							// 关注 and the user can tap again.
							if (await viewmodel.AttentionPatientAdd(pat) != 0)
							{
								await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊－病人详情", bar_fav.Text, TagPatientout.Name, TagPatientout.ClinicNo);
								bar_fav.Text = "取消关注";
							}
							bar_fav_IsEnabled = true;
						}
						else
						{
							PatientFavor pat = new PatientFavor(TagPatientout);
							// The local favorite row is removed before the server call, so it is
							// gone from the local table whatever the server delete returns.
							App.Database.RemovePatientFavor(pat.ParseTodb());
							if (await viewmodel.AttentionPatientdelete(pat) != 0)
							{
								await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊－病人详情", bar_fav.Text, TagPatientout.Name, TagPatientout.ClinicNo);
								bar_fav.Text = "关注";
							}
							bar_fav_IsEnabled = true;
						}
					}
					bar_fav_IsEnabled = true;
				}
			});

			ToolbarItems.Add(bar_fav);
			btn_Prescribe.Clicked += Btn_Clicked;
			btn_Check.Clicked += Btn_Clicked;
			btn_Test.Clicked += Btn_Clicked;
		}
		bool bar_fav_IsEnabled = true;
		bool visitbtn_IsEnabled = true;
		/// <summary>
		/// Dispatches on the tapped ImageButton's text, so the button labels in the markup must
		/// match these cases exactly. The log entry is posted for any text.
		/// </summary>
		private async void Btn_Clicked(object sender, EventArgs e)
		{
			string txt = ((XLabs.Forms.Controls.ImageButton)sender).Text;
			switch (txt)
			{
				case "处方":
					await Navigation.PushAsync(new PatientOutRecipe(TagPatientout, "cf"));
					break;
				case "检验":
					await Navigation.PushAsync(new PatientOutObservation(TagPatientout, "jy", txt));
					break;
				case "检查":
					await Navigation.PushAsync(new PatientOutObservation(TagPatientout, "jc", txt));
					break;
			}
			await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊－病人详情", txt, TagPatientout.Name, TagPatientout.ClinicNo);
		}
		/// <summary>
		/// Handles RefreshDataEvent: on success it fills the detail labels, and for each known
		/// error code it shows a toast.
		/// </summary>
		private void RefreshHandler()
		{
			if (viewmodel.resultFlag == (int)ErrorCode.success)
			{
				TagPatientoutDetail = viewmodel.outDetailModel;
				var tapImageGesture = new TapGestureRecognizer
				{
				};
				tapImageGesture.Tapped += async (sender, e) =>
				{
					// The dial prompt opens only for image_tell and only when a contact number
					// exists. Otherwise a toast says 无联系电话 (no contact phone).
					if (sender == image_tell)
					{
						if (!string.IsNullOrEmpty(TagPatientout.ContactsTele))
						{
							// The number is dialled and logged only when the user confirms with
							// 确定.
							if (await DisplayAlert("拨打电话", TagPatientout.ContactsTele, "确定", "取消"))
							{
								AppGlobal.Dev.PhoneService.DialNumber(TagPatientout.ContactsTele);
								await viewmodel.applicationService.PostModuleUseLog("患者管理－我的门诊－病人详情", "拨打电话", "", TagPatientout.ClinicNo);
							}
						}
						else
						{
							UserDialogs.Instance.Toast("无联系电话", 1);
						}
					}
				};
				image_tell.GestureRecognizers.Add(tapImageGesture);
				patient_name.Text = TagPatientout.Name;
				patient_name.TextColor = TagPatientout.SexColor;
				patient_sexandage.Text = TagPatientout.Sex + " " + TagPatientout.Age;
				image_tell.Source = "dianh_icon_2.png";
				patient_symp.Text = "症状: " + TagPatientout.DiagnosisName;
				// Cost comes from the loaded detail model; every other field comes from the entity
				// passed to the constructor.
				patient_healthcare.Text = "已用金额: " + TagPatientoutDetail.Cost + "元";
				patient_time.Text = "挂号时间: " + TagPatientout.RegistrationDatee;
				patient_indent.Text = "门诊号: " + TagPatientout.ClinicNo;
				gard_person.Text = "监护人: " + TagPatientout.Contacts;
				gard_phone.Text = "电    话: " + TagPatientout.ContactsTele;
				PatientPhone = TagPatientout.ContactsTele;
				gard_address.Text = "地    址: ";
				// A null address leaves only the 地址 prefix in the label.
				if (TagPatientout.Address == null)
				{
					gard_address.Text += "";
				}
				else { gard_address.Text += TagPatientout.Address; }
			}
			else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
			{
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "用户未登录或授权过期");
				// After the toast, the login page is pushed on top of this page.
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
		string PatientPhone = "";

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			var notice = DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>();
			bool tapped = await notice.Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
		}
	}
}
