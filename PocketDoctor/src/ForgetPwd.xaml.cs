/*
 * Phone-verification page that requests a code, checks it, and then opens ReSetPwd to set a new
 * password. Button handlers call async void methods of UserLoginViewModel, which report back only
 * through RefreshDataEvent. For that reason currentStatus records which request was started last
 * and decides how the shared handler reacts. A one-second timer counts countSeconds down from 180
 * on the code button. The title picks the mode: 找回密码 uses stack navigation and allows back, while
 * 重置密码 opens ReSetPwd modally and blocks the hardware back button.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Toasts.Forms.Plugin.Abstractions;
using Ralnerex.Framework.Model;

namespace PocketDoctor
{
	public partial class ForgetPwd : ContentPage
	{
        string _phoneNum = "";
        string _validCode = "";
        UserLoginViewModel viewmodel;
        TimeSpan countDownTime;
        string currentStatus = "";
        /// <summary>
        /// Seconds left before a new code may be requested; set to 180 on each request, and any
        /// value below zero means the countdown has ended.
        /// </summary>
        int countSeconds = 180;
		public ForgetPwd (string title = "找回密码")
		{
			InitializeComponent ();
			this.Title = title;
            viewmodel = new UserLoginViewModel();
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            nextStepBtn.IsVisible = false;
            countDownTime = new TimeSpan(0,0,1);
            validCode.TextChanged += ValidCode_TextChanged;
            getValidCodeBtn.Clicked += GetValidCodeBtn_Clicked;
            nextStepBtn.Clicked += NextStepBtn_Clicked;
            if (title == "重置密码")
            {
                forgetTitle.Text = "您的密码强度过低，需要重置密码";
            }
		}
        private void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (currentStatus.Equals("validcode"))
                {
                    getValidCodeBtn.IsEnabled = countSeconds < 0;//倒计时结束时才可重新获取
                    nextStepBtn.IsVisible = true;
                }
                else if (currentStatus.Equals("next"))
                {
                    // Phone and code are handed to ReSetPwd, which sends them again with the new
                    // password. Its save event is hooked so this page closes it the same way it
                    // opened it.
                    if (this.Title == "重置密码")
                    {
                        var reSetPwd = new ReSetPwd(_phoneNum, _validCode, "重置密码");
                        reSetPwd.saveorupdateevent += ReSetPwd_saveorupdateevent;
                        this.Navigation.PushModalAsync(reSetPwd);
                    }
                    else
                    {
                        var reSetPwd = new ReSetPwd(_phoneNum, _validCode, "找回密码");
                        reSetPwd.saveorupdateevent += ReSetPwd_saveorupdateevent;
                        this.Navigation.PushAsync(reSetPwd);
                    }
                }
            }
            else
            {
                // On a failed code request the count is forced to 0. The next timer tick then
                // shows 0秒, drops the count to -1, stops the timer and re-enables the button with
                // 重新获取验证.
                countSeconds = 0;
                getValidCodeBtn.Text = "获取验证";
            }
        }
        private void ValidCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only input counts as empty, so the next button stays hidden until a
            // non-blank code is typed.
            if (!(string.IsNullOrEmpty(validCode.Text.Trim())))
            {
                nextStepBtn.IsVisible = true;
            }
            else
            {
                nextStepBtn.IsVisible = false;
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so in 重置密码 mode the user cannot leave
        /// this page by pressing back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (this.Title == "找回密码") { return base.OnBackButtonPressed(); }
            return true;
        }
        private async void NextStepBtn_Clicked(object sender, EventArgs e)
        {
            currentStatus = "next";
            if (string.IsNullOrEmpty(userName.Text))
            {
                this.ShowToast(ToastNotificationType.Warning, "手机号为空");
            }
            else if (string.IsNullOrEmpty(validCode.Text))
            {
                this.ShowToast(ToastNotificationType.Warning, "验证码为空");
            }
            else
            {
                _phoneNum = userName.Text.Trim();
                _validCode = validCode.Text.Trim();
                // Sends phone and code with an empty password. Only a success result raises
                // RefreshDataEvent, which then opens ReSetPwd because currentStatus is next.
                viewmodel.ForgetPasswordReset(_phoneNum, _validCode, "");
            }
            //调用埋点2--操作日志
            await viewmodel.applicationService.PostModuleUseLog("我的－登录－找回密码", "下一步，重置密码", "", "");
        }

        /// <summary>
        /// Raised from ReSetPwd after a successful reset. It pops with the same style, stack or
        /// modal, that the title chose for opening ReSetPwd.
        /// </summary>
        private void ReSetPwd_saveorupdateevent()
        {
            if (this.Title == "找回密码")
            {
                this.Navigation.PopAsync();
            }
            else
            {
                this.Navigation.PopModalAsync();
            }
        }

        private async void GetValidCodeBtn_Clicked(object sender, EventArgs e)
        {
            countSeconds = 180;
            currentStatus = "validcode";
            if (string.IsNullOrEmpty(userName.Text))
            {
                this.ShowToast(ToastNotificationType.Warning, "手机号为空");
            }
            else if (userName.Text.Trim().Length != 11)
            {
                this.ShowToast(ToastNotificationType.Warning, "手机号格式不正确");
            }
            else
            {
                viewmodel.ForgetPasswordValid(userName.Text.Trim(), true);
                // Disabling the button keeps a second click from starting another timer while this
                // countdown runs.
                getValidCodeBtn.IsEnabled = false;
                Device.StartTimer(countDownTime, () => changeValidCodeBtn());
            }
            //调用埋点2--操作日志
            await viewmodel.applicationService.PostModuleUseLog("我的－登录－找回密码", "获取验证码", "", "");
           
        }
        /// <summary>
        /// Timer callback. The label update is posted to the main thread and then the count drops.
        /// Returning false stops Device.StartTimer once the count goes below zero, which happens on
        /// the tick that shows 0秒.
        /// </summary>
        bool changeValidCodeBtn()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                getValidCodeBtn.Text = countSeconds + "秒";
            });
            countSeconds--;
            if (countSeconds < 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    getValidCodeBtn.Text = "重新获取验证";
                    getValidCodeBtn.IsEnabled = true;
                });
                return false;
            }
            return true;
        }

        private async Task WaitAndExecute(int milisec, System.Action actionToExecute)
        {
            await Task.Delay(milisec);
            actionToExecute();
        }
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // Title is 操作 plus the lowercase type name, such as 操作 warning, shown for one second.
            await DependencyService.Get<IToastNotificator>().Notify(type: type, title: "操作 " + type.ToString().ToLower(), description: msg, delay: TimeSpan.FromSeconds(1));
        }	    
    }
}
