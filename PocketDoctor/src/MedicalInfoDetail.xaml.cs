/*
 * Shows one medical news article. The entity constructor creates a detail view model, subscribes
 * to its RefreshDataEvent, and asks it for the text at the entity's Link. On success,
 * Viewmodel_RefreshDataEvent copies the view model's detail into TagMedicalDetail and fills the
 * title, content and time labels; other result codes toast a message or open login. The "原文"
 * toolbar button opens the stored detail's ContentWithTags in WebViewShow, so before a successful
 * load it shows the empty default detail.
 */
using System;
using Xamarin.Forms;
using Toasts.Forms.Plugin;
using Toasts.Forms.Plugin.Abstractions;
using Ralnerex.Framework.Model;
namespace PocketDoctor
{
	public partial class MedicalInfoDetail : ContentPage
    {
        private MedicalInfoViewModel viewmodel;
        private ToolbarItem tool_Orig;
        /// <summary>
        /// Both fields start as empty entities so _NavToOrig has an object to read before any
        /// detail arrives.
        /// </summary>
        private MedicalInfoEntityy TagMedical = new MedicalInfoEntityy();
        private MedicalInfoDetailEntity TagMedicalDetail = new MedicalInfoDetailEntity();
        public MedicalInfoDetail ()
		{
			InitializeComponent ();
            this.Title = "资讯详情";
        }
        public MedicalInfoDetail(MedicalInfoEntityy entity):this()
        {
            viewmodel = new MedicalInfoViewModel("detail");
            this.BindingContext = viewmodel;
            // The handler is attached before GetMedicalInfoText is called, so a result reported
            // during that call is still handled.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            tool_Orig = new ToolbarItem() { Text = "原文" };
            this.ToolbarItems.Add(tool_Orig);
            TagMedical = entity;
            viewmodel.GetMedicalInfoText(TagMedical.Link);
            tool_Orig.Command = new Command(_NavToOrig);
        }

        private void _NavToOrig()
        {
            this.Navigation.PushAsync(new WebViewShow(TagMedicalDetail.ContentWithTags, "医学资讯原文", "stringurl", false));
        }

        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                TagMedicalDetail = viewmodel.medicalInfoDetail;
                medicalTitle.Text = TagMedicalDetail.Title;
                medicalContent.Text = TagMedicalDetail.Content;
                // PublishDate is shown with its default ToString format.
                medicalTime.Text = TagMedicalDetail.PublishDate.ToString();
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                this.Navigation.PushAsync(new LoginPage());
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

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // The title is "操作 " plus the lower-cased type name, for example "操作 error", and the
            // toast is shown for one second.
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, System.TimeSpan.FromSeconds(1));
        }
	}
}
