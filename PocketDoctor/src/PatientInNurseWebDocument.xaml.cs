/*
 * Shows a patient's nursing-document records as an HTML page. The constructor creates the view
 * model in "documentweb" mode and subscribes to RefreshDataEvent before requesting the list, so
 * the result is not missed if the event fires during the request. The handler renders the records
 * through the NurseDocGrid template into a ContentWebView. On failure it shows a toast for each
 * known error code, and an unauthorized result also opens the login page.
 */
using Xamarin.Forms;

using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Ralnerex.Core;

using Xamarin.Forms.Xaml;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{
    /// <summary>
    /// 护理单反馈（Web格式）
    /// </summary>
    public partial class PatientInNurseWebDocument : BaseLoginPage
    {
        private NursePlanViewModel viewmodel;
        private PatientInEntity TagPatient = new PatientInEntity();
        public PatientInNurseWebDocument()
        {
            InitializeComponent();
        }
        /// <summary>
        /// This overload calls InitializeComponent itself instead of chaining to the parameterless
        /// constructor.
        /// </summary>
        public PatientInNurseWebDocument(PatientInEntity entity, NurseEntity nurse)
        {
            InitializeComponent();
            TagPatient = entity;
            this.Title = TagPatient.Name + "*" + nurse.Content;

            viewmodel = new NursePlanViewModel("documentweb");
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            viewmodel.GetDocumentListForWeb(TagPatient.PatId, nurse.NurseNum);
        }
        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)//queryState
            {
                if (viewmodel.listNurseDocumentforweb != null && viewmodel.listNurseDocumentforweb.Count != 0)
                {
                    // Clearing first means a repeated refresh replaces the earlier web view
                    // instead of stacking a second one.
                    this.layout_content.Children.Clear();

                    ContentWebView web = new ContentWebView();
                    web.HorizontalOptions = LayoutOptions.FillAndExpand;
                    web.VerticalOptions = LayoutOptions.FillAndExpand;

                    NurseDocGrid templateGrid = new NurseDocGrid() { Model = viewmodel.listNurseDocumentforweb };

                    if (templateGrid.Model!=null && templateGrid.Model.Count>0)
                    {
                        // Only the first document gets the watermark, because the template writes
                        // Model[0].Watermark once into a single fixed overlay div.
                        templateGrid.Model[0].Watermark = AppGlobal.CurrentUser;
                    }
                    var media = templateGrid.GenerateString();

                    // The generated HTML is handed to the web view as a string; no URL is loaded.
                    web.HtmlStr = media;

                    this.layout_content.Children.Add(web);
                }

            }
            else
            {
                // The codes are checked one by one, so a failure matching none of the four shows
                // nothing and leaves the page as it was.
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    this.ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                    this.Navigation.PushAsync(new LoginPage());
                }

                if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                {
                    this.ShowToast(ToastNotificationType.Error, "网络超时");
                }
                if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                {
                    this.ShowToast(ToastNotificationType.Error, "网络异常");
                }
                if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                {
                    this.ShowToast(ToastNotificationType.Error, "数据获取异常");
                }
            }
        }

    }

}
