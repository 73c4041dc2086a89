/*
 * Shows one consultation's header fields from the entity passed in and binds its detail rows from
 * ConsultationViewModel. Tapping the patient name looks up the inpatient record by the current
 * user's code and the hospitalisation number, then opens the patient detail page. RefreshDataEvent
 * results fill the apply list or map error codes to a toast or the login page.
 */
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Refit;
using System;
using System.Collections.Generic;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class PatientMyConsultationDetail : ContentPage
    {
        private ConsultationViewModel viewmodel;

        //请求HTTP
        private IPatientCenterApi patientCenterApi = RestService.For<IPatientCenterApi>(AppGlobal.GetHttpclient());

        public List<dbUserInfo> UserInfo { get; set; }

        public PatientMyConsultationDetail()
        {
            InitializeComponent();
            this.Title = "会诊详情";
        }

        /// <summary>
        /// this() runs first so the named controls from XAML exist before their text is set.
        /// </summary>
        public PatientMyConsultationDetail(ConsultationEntity entity) : this()
        {
            viewmodel = new ConsultationViewModel(entity);

            this.BindingContext = viewmodel;

            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            this.listviewApply.ItemTemplate = new DataTemplate(typeof(ConsultationApplyDetailCellView));

            this.consulName.Text = entity.Name;
            this.consulZyh.Text = "住院号：" + entity.Zyh;
            this.consulBedno.Text = "床位号：" + entity.Bedno;
            this.applyDoctor.Text = "申请医生：" + entity.Applydoctor;
            this.applyDepart.Text = "申请科室：" + entity.Applydepart;
            this.applyDate.Text = "申请时间：" + entity.Applydate;
            this.receivepart.Text = "接收科室：" + entity.receivepart;
            this.backDoctor.Text = "会诊医生：" + entity.backdoctor;
            // Date and time are joined with no separator.
            this.reservationDate.Text = "会诊时间：" + entity.Reservationdate + entity.Reservationtime;
            // The tap handler captures entity.Zyh, the value the lookup uses.
            this.consulName.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => OnLabelClicked(entity.Zyh))
            });
        }

        /// <summary>
        /// The loading dialog is disposed when the using block ends, on success or on a caught
        /// failure.
        /// </summary>
        private async void OnLabelClicked(string consulZyh)
        {
            using (Acr.UserDialogs.UserDialogs.Instance.Loading("加载中"))
            {
                string userId = string.Empty;
                this.UserInfo = App.Database.GetUserInfo();
                // With no stored user, an empty user id is sent.
                if (this.UserInfo.Count > 0)
                {
                    userId = this.UserInfo[0].Code;
                }
                try
                {
                    var patientsearch = await this.patientCenterApi.GetPatientInByPatientId(userId, consulZyh, AppGlobal.Token);
                    var patients = patientsearch.Result;
                    // Only the first match is opened. An empty result closes the dialog without a
                    // message.
                    if (patients.Count > 0)
                    {
                        PatientInEntity patientEntity = new PatientInEntity(patients[0]);
                        await this.Navigation.PushAsync(new PatientInDetail(patientEntity));
                    }
                }
                catch (Exception)
                {
                    ShowToast(ToastNotificationType.Warning, "获取数据失败");
                }
            }
        }

        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                // The apply list is filled when listConsultation is null or non-empty, and it
                // shows listConsulDetail, not listConsultation.
                if ((viewmodel.listConsultation == null) || (viewmodel.listConsultation.Count != 0))
                {
                    this.listviewApply.ItemsSource = viewmodel.listConsulDetail;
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
                        // Codes other than success, unauthorized, GatewayTimeout and
                        // Other_Exception show no message.
                        if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                        {
                            ShowToast(ToastNotificationType.Warning, "获取数据失败");
                        }
                    }
                }

            }

        }

        /// <summary>
        /// async void; the title is "操作 " plus the lower-cased type, shown for one second.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }
    }
}
