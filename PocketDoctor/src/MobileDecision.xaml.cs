/*
 * Hosts dashboard web pages behind three image buttons. The constructor points the XAML webview1
 * at the TS page with the token and FakeWeChat on. It shows a loading dialog that webview1's
 * LoadFinished hides, and on iOS it adds forward and back toolbar items. Btn_Clicked clears the
 * webcontent container, logs the module use, and picks the TS, MZ or ZY page by the button's text.
 * It then adds a fresh ContentWebView whose LoadFinished hides the loading dialog.
 */
using System;
using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;
using XLabs.Forms.Controls;
using ImageButton = XLabs.Forms.Controls.ImageButton;
using Acr.UserDialogs;

namespace PocketDoctor
{
    public partial class MobileDecision : BaseLoginPage
    {
        public ApplicationService applicationService = new ApplicationService();

        public MobileDecision()
        {
            InitializeComponent();
            this.webview1.Url = AppGlobal.Host + AppGlobal.TSPage;
            this.webview1.FakeWeChat = true;
            this.webview1.Token = AppGlobal.Token;
            this.btn_ts.Clicked += Btn_Clicked;
            this.btn_mz.Clicked += Btn_Clicked;
            this.btn_zy.Clicked += Btn_Clicked;
            UserDialogs.Instance.ShowLoading("加载中");
            if (Device.OS == TargetPlatform.iOS)
            {
                this.ToolbarItems.Add(new ToolbarItem("前进", null, () => {
                    this.webview1.GoForward();
                }, ToolbarItemOrder.Primary, default(int)));
                this.ToolbarItems.Add(new ToolbarItem("后退", null, () => {
                    this.webview1.GoBack();
                }, ToolbarItemOrder.Primary, default(int)));
            }
            this.webview1.LoadFinished += (o, e) =>
            {
                UserDialogs.Instance.HideLoading();
            };
        }

        private async void Btn_Clicked(object sender, EventArgs e)
        {
            // Clearing first means each click leaves exactly one content web view in the
            // container.
            this.webcontent.Children.Clear();
            UserDialogs.Instance.ShowLoading("加载中");
            ContentWebView webcontentview = new ContentWebView() { VerticalOptions = LayoutOptions.FillAndExpand, FakeWeChat = true, Token = AppGlobal.Token };
            webcontentview.HeightRequest = 200;
            ImageButton btn = ((ImageButton)sender);
            string _txt = btn.Text;
            // The log call is awaited before the URL is chosen, so the new view is added only
            // after logging completes, while the loading dialog stays up.
            await applicationService.PostModuleUseLog("移动决策", _txt, "", "");
            // The page is chosen by the button's visible text. Text matching none of the three
            // branches leaves Url unset.
            if (_txt == "态势")
            {
                webcontentview.Url = AppGlobal.Host + AppGlobal.TSPage;
            }
            else if (_txt == "门诊")
            {
                webcontentview.Url = AppGlobal.Host + AppGlobal.MZPage;
            }
            else if (_txt == "住院")
            {
                webcontentview.Url = AppGlobal.Host + AppGlobal.ZYPage;
            }
            webcontentview.LoadFinished += (o, e1) =>
            {
                UserDialogs.Instance.HideLoading();
            };
            webcontent.Children.Add(webcontentview);
        }

    }
}
