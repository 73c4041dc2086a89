/*
 * View model for the forgotten-password flow that calls the login API through Refit and reports to
 * its page via RefreshDataEvent. Both request methods are async void, so pages cannot await them
 * and learn the outcome from the event, resultFlag and toasts. ForgetPasswordValid sets resultFlag
 * and raises the event on every path. ForgetPasswordReset raises the event only on success and
 * leaves resultFlag as it was.
 */
using System;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Refit;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using System.Net;
namespace PocketDoctor
{
	public class UserLoginViewModel {
        /// <summary>
        /// The Refit client is built on the shared HttpClient returned by AppGlobal.GetHttpclient.
        /// </summary>
        IOAuth20Api loginapi = RestService.For<IOAuth20Api>(AppGlobal.GetHttpclient());
        public string validcodeStatus { get; set; }

        /// <summary>
        /// Public field that pages read after RefreshDataEvent; it starts at success.
        /// </summary>
        public int resultFlag = (int)ErrorCode.success;
        public ApplicationService applicationService = new ApplicationService();
        public UserLoginViewModel() { }
        public event RefreshDataDelegate RefreshDataEvent;
        public delegate void RefreshDataDelegate();
        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <param name="username">手机号</param>
        public async void ForgetPasswordValid(string username,bool flag)
        {
            // Reset before each request so an earlier failure does not carry into this result.
            resultFlag = (int)ErrorCode.success;
            validcodeStatus = "";
            try
            {
                var result = await loginapi.ForgetPasswordValid(username, flag);
                if (result != null)
                {
                    if (result.Result != null && result.MessageType == "0")//正确返回
                    {
                        // A well-formed reply whose Result is not success only shows a toast.
                        // resultFlag stays success, so the page's handler follows its success
                        // branch.
                        if (result.Result.Equals("success"))
                        {
                            ShowToast(ToastNotificationType.Info, "验证码已发送到微信企业号");
                        }
                        else
                        {
                            ShowToast(ToastNotificationType.Error, "验证码验证失败,重新获取");
                        }
                    }
                    else//异常信息
                    {
                        resultFlag = (int)ErrorCode.General_Exception;
                        ShowToast(ToastNotificationType.Error, result.ErrorMessage ?? "");
                    }
                }
            }
            catch (ApiException ex)
            {
                // HTTP status is mapped onto ErrorCode: 401 becomes unauthorized, 504 and 500 both
                // become GatewayTimeout, and anything else becomes General_Exception.
                if (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized)//授权过期重新登录
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (ex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)//连接超时
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else if (ex.StatusCode == System.Net.HttpStatusCode.InternalServerError)//后台异常
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (WebException ex)
            {
                // A connection failure becomes Other_Exception, which ToolPage shows as 网络异常;
                // other web errors become General_Exception.
                if (ex.Status == WebExceptionStatus.ConnectFailure)//网络错误
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception ex)//异常错误
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                 // Runs on every path, including a null result, so the page gets one callback per
                 // request.
                 RefreshDataEvent();
            }
        }
        /// <summary>
        /// 密码修改
        /// </summary>
        /// <param name="username">手机号</param>
        public async void ForgetPasswordReset(string username, string valid,string password)
        {
            try
            {
                // The password is passed through as given: ReSetPwd URL-encodes it first, and
                // ForgetPwd sends an empty one.
                var result = await loginapi.ForgetPasswordReset(username, valid, password);
                if (result != null)
                {
                    if (result.Result != null && result.MessageType == "0")//正确返回
                    {
                        if (result.Result.Equals("success"))
                        {
                            RefreshDataEvent();
                        }
                        else
                        {
                            ShowToast(ToastNotificationType.Error, "密码重置失败");
                        }
                    }
                    else//异常信息
                    {
                        ShowToast(ToastNotificationType.Error, result.ErrorMessage ?? "");
                    }
                }
            }
            catch (Exception ex)//异常错误（RefreshDataEvent只报成功）
            {
                ShowToast(ToastNotificationType.Error, "密码重置失败");
            }
        }
      
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // Same toast form as the pages: 操作 plus the lowercase type name, shown for one second.
            await DependencyService.Get<IToastNotificator>().Notify(type: type, title: "操作 " + type.ToString().ToLower(), description: msg, delay: TimeSpan.FromSeconds(1));            
        }
	}
}
