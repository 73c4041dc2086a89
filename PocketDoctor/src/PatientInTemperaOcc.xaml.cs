/*
 * Shows an inpatient's temperature chart entries, adding the list to the page only after the view
 * model reports success with at least one entry. The patient constructor hooks the view model's
 * RefreshDataEvent to RefreshHandler, which branches on resultFlag. A value of 0 shows the list; 1
 * to 4 show a one-second warning toast, and 1 also opens the login page. Tapping a row opens that
 * entry's chart page, then awaits a usage-log post.
 */
using Akavache;
using Ralnerex.Core;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
    public partial class PatientInTemperaOcc : ContentPage
    {
        PatientDetailViewModel viewmodel;
        PatientInEntity TagPatient;
        ExListView listview_temp;
        public PatientInTemperaOcc()
        {
            InitializeComponent();
            listview_temp = new ExListView
            {
                RowHeight = 55,
                BackgroundColor=Color.White
            };
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so listview_temp already exists when its
        /// template, binding and tap handler are set here.
        /// </summary>
        public PatientInTemperaOcc(PatientInEntity entity)
            : this()
        {
            this.Title = entity.Name + "*" + entity.PatId + "*" + entity.BedNo;

            this.TagPatient = entity;
            viewmodel = new PatientDetailViewModel("intempera", entity);

            viewmodel.RefreshDataEvent += RefreshHandler;
            
          
            listview_temp.ItemTemplate = new DataTemplate(typeof(PatientInTempCellView));
            listview_temp.SetBinding(ListView.ItemsSourceProperty, "list_temperaocc");
            listview_temp.ItemTapped += async (sender, e) =>
            {
                var temp = e.Item as Ralnerex.Framework.ApiNurseTemperature;
                // AppGlobal.patient_tiwenurl is filled with PatId, the tapped row's BeginDate and
                // the admission date, then appended to AppGlobal.Host.
                string url = AppGlobal.Host + string.Format(AppGlobal.patient_tiwenurl, TagPatient.PatId, temp.BeginDate,entity.InHosDateS);
                // The push is not awaited, so the chart page opens without waiting for the usage
                // log below.
                Navigation.PushAsync(new WebViewShow(url, entity.Name + "-体温单详情", "webpage", true));
                await viewmodel.applicationService.PostModuleUseLog("患者管理－我的住院－患者详情－体温单", "体温单详情", TagPatient.Name+" "+temp.BeginDate, TagPatient.PatId);

            };
        
        }
        private void RefreshHandler()
        {

            // A resultFlag outside 0 to 4 matches no branch and changes nothing on the page.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                // An empty result adds nothing to layout_content and shows no notice.
                if (viewmodel.list_temperaocc.Count != 0)
                {
                    listview_temp.ItemsSource = viewmodel.list_temperaocc;
                    this.layout_content.Children.Add(listview_temp);
                }
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                //跳转到登录页
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "用户未登录或授权过期");
                Navigation.PushAsync(new LoginPage());
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "网络超时");
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "网络异常");
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "数据获取异常");
            }
     
        }

        private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
        {

            var notificator = Xamarin.Forms.DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>();
            // The toast title uses the lower-cased type name, so Warning gives "操作 warning".
            await notificator.Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));

        }

    }


}
