/*
 * Base content page that treats the user as logged in when AppGlobal.Token is non-empty. When the
 * token is empty, JumpToLogin warns with a toast and pushes LoginPage. The state is recomputed on
 * construction, on every IsLoginIn read and in JumpToLogin, so a token set or cleared elsewhere is
 * seen at the next check. ShowToast wraps a toast service resolved once per page and picks a
 * Chinese title from the notification type.
 */
using System;
using Xamarin.Forms;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{
    public partial class BaseLoginPage : ContentPage
    {
        private bool android_DisableBack;
        readonly IToastNotificator notificator = DependencyService.Get<IToastNotificator>();
        bool isLoginIn;

        public BaseLoginPage()
        {
            InitializeComponent();
            CheckAndSetLogin();
        }
        /// <summary>
        /// 登陆检查是否登陆和跳转到登陆页面
        /// </summary>
        public async void JumpToLogin()
        {
            CheckAndSetLogin();
            if (!IsLoginIn)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期", 0.5);
                await this.Navigation.PushAsync(new LoginPage());
                return;
            }
        }
        public bool Android_DisableBack { get { return android_DisableBack; } set { android_DisableBack = value; } }

        /// <summary>
        /// Reading re-runs CheckAndSetLogin, so a value stored through the setter is replaced by
        /// the token check at the next read.
        /// </summary>
        public bool IsLoginIn
        {
            get
            {
                CheckAndSetLogin();
                return isLoginIn;
            }
            set { isLoginIn = value; }
        }
        /// <summary>
        /// 检查是否登陆
        /// </summary>
        public void CheckAndSetLogin()
        {
            if (!string.IsNullOrEmpty(AppGlobal.Token))
            {
                isLoginIn = true;
                return;
            }
            isLoginIn = false;
        }

        /// <summary>
        /// A null message becomes an empty string, and Warning or any other unlisted type falls
        /// back to the 信息 title. Because this is async void, callers cannot await the toast.
        /// </summary>
        public async void ShowToast(ToastNotificationType type, string msg, double seconds = 0.5)
        {
            string title = "";
            if(msg == null){
                msg = "";
            }
            switch (type)
            {
                case ToastNotificationType.Success:
                    title = "操作成功";
                    break;
                case ToastNotificationType.Error:
                    title = "操作失败";
                    break;
                case ToastNotificationType.Info:
                    title = "信息";
                    break;
                default:
                    title = "信息";
                    break;
            }
            await notificator.Notify(type:type, title: title, description: msg, delay: TimeSpan.FromSeconds(seconds));
        }

    }
}
