/*
 * Page that collects a new password twice, checks it against a strength pattern, and sends it with
 * the phone number and code obtained on ForgetPwd. When UserLoginViewModel reports success, the
 * page raises saveorupdateevent for its opener, clears the needChangePassword setting, and closes
 * itself with the navigation style that matches its title.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text.RegularExpressions;
using Toasts.Forms.Plugin.Abstractions;
using System.Net;
namespace PocketDoctor
{
	public partial class ReSetPwd : ContentPage
	{
        string _username;
        string _validCode;
        string _newPassword;
        string _repPassword;
        string _title;
        UserLoginViewModel viewmodel;
		public ReSetPwd ()
		{
			InitializeComponent();
            this.Title = _title;
            viewmodel = new UserLoginViewModel();
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            resetBtn.Clicked += ResetBtn_Clicked;
		}
        /// <summary>
        /// Only reached on success, since ForgetPasswordReset raises RefreshDataEvent for nothing
        /// else. The opener's handler runs before this page's own pop.
        /// </summary>
        private void Viewmodel_RefreshDataEvent()
        {
            saveorupdateevent();
            Acr.Settings.Settings.Local.Set("needChangePassword", "0");
            if (this._title == "找回密码")
            {
                this.Navigation.PopAsync();
            }
            else
            {
                this.Navigation.PopModalAsync();
            }
        }
        public event saveorupdatedelegate saveorupdateevent;
        public delegate void saveorupdatedelegate();
        /// <summary>
        /// Chains to the parameterless constructor for UI and view-model setup, then stores phone,
        /// code and mode. It sets the title again because _title now holds a value.
        /// </summary>
        public ReSetPwd(string username, string validcode, string title = "找回密码")
            : this()
        {
            _validCode = validcode;
            _username = username;
            _title = title;
            this.Title = _title;
        }

        protected override bool OnBackButtonPressed()
        {
            if (_title == "找回密码") { return base.OnBackButtonPressed(); }
            return true;
        }

        private async void ResetBtn_Clicked(object sender, EventArgs e)
        {
            _newPassword = (newPassword.Text ?? "").Trim();
            _repPassword = (repPassword.Text ?? "").Trim();
            if (string.IsNullOrEmpty(_newPassword))
            {
                this.ShowToast(ToastNotificationType.Warning, "请输入新密码");
            }
            else if (string.IsNullOrEmpty(repPassword.Text))
            {
                this.ShowToast(ToastNotificationType.Warning, "请再次输入");
            }
            else if (!newPassword.Text.Equals(repPassword.Text))
            {
                this.ShowToast(ToastNotificationType.Warning, "两次密码不一致");
            }
            else
            {
                // Accepts 8 to 16 characters of digits, letters or other symbols, but rejects any
                // string made only of digits, only lowercase, only uppercase or only symbols. For
                // example, abcd1234 and abcdEFGH pass, while 12345678 fails.
                Match m = Regex.Match(_newPassword, @"^(?![0-9]+$)(?![a-z]+$)(?![A-Z]+$)(?!([^(0-9a-zA-Z)]|[\(\)])+$)([^(0-9a-zA-Z)]|[\(\)]|[a-z]|[A-Z]|[0-9]){8,16}$");
                if (!m.Success)
                {
                    this.ShowToast(ToastNotificationType.Warning, "密码格式不正确，8~16个字符，必须含有数字、字母、符号中的两种");
                }
                else
                {
                    // The password is URL-encoded before it is sent.
                    viewmodel.ForgetPasswordReset(_username, _validCode, WebUtility.UrlEncode(_newPassword));
                }
            }
            //调用埋点2--操作日志
            await viewmodel.applicationService.PostModuleUseLog("我的－登录－找回密码－重置密码", "重置密码", "", "");
            
         
        }
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type: type, title: "操作 " + type.ToString().ToLower(), description: msg, delay: TimeSpan.FromSeconds(1));
            
        }	    
    }
}
