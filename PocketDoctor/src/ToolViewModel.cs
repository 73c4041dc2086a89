/*
 * Builds the two settings lists for the tool page and uploads a log stream, recording the outcome
 * in resultFlag. UploadFile resets the flag, awaits the Refit call and maps each caught failure to
 * an ErrorCode. It raises RefreshDataEvent from finally, so a subscriber can read resultFlag and
 * refresh after every attempt.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;
using Refit;
using Ralnerex.Framework.Helpers;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Acr.Settings;
using ModernHttpClient;
using Ralnerex.Framework.Response;
using Ralnerex.Framework.Model;
using System.Net;
namespace PocketDoctor
{
  
    public class ToolViewModel
    {

        public ObservableCollection<SettingsEntity> SettItems
        {
            get;
            set;
        }
        public ObservableCollection<SettingsEntity> ContntItems
        {
            get;
            set;
        }
        /// <summary>
        /// Refit builds this client per instance from the HttpClient that AppGlobal supplies.
        /// </summary>
        private IApplicationApi applicationApi = RestService.For<IApplicationApi>(AppGlobal.GetHttpclient());
        public ApplicationService applicationService = new ApplicationService();
        // 0成功
        // 1未认证
        // 2超时
        // 4其他网络错误
        public int resultFlag = (int)ErrorCode.success;
        // 声明一个RefreshDataDelegate类型的事件RefreshDataEvent
        // 事件是一种特殊类型的委托、
        public event RefreshDataDelegate RefreshDataEvent; 
        public  delegate void RefreshDataDelegate();  // 声明一个名叫RefreshDataDelegate的委托
        /// <summary>
        /// Rows appear in the order they are added; only the version row carries a detail text.
        /// </summary>
        public  ToolViewModel()
        {
            SettItems = new ObservableCollection<SettingsEntity>();
            SettItems.Add(new SettingsEntity("", "推荐给朋友", "", "left_liebiao"));

            ContntItems = new ObservableCollection<SettingsEntity>();
            ContntItems.Add(new SettingsEntity("", "清除缓存", "", ""));
            ContntItems.Add(new SettingsEntity("", "反馈中心", "", ""));
            ContntItems.Add(new SettingsEntity("", "版本更新", "V1.7.3", ""));
            ContntItems.Add(new SettingsEntity("", "发送错误日志", "", ""));

            ContntItems.Add(new SettingsEntity("", "帮助手册", "", ""));
            ContntItems.Add(new SettingsEntity("", "关于我们", "", ""));

        }
        //发送
        public async Task<bool> UploadFile( string filename,string filepath,System.IO.Stream stream)
        {
            // Reset first so a code left by an earlier failed upload does not carry into this
            // call.
            resultFlag = (int)ErrorCode.success;
            bool result = false;
            try
            {
                var data = await applicationApi.UploadFileServer("att.txt", "uploads/mobile-log", stream, AppGlobal.Token);
                // A null response keeps result false while resultFlag stays success.
                if (data != null)
                    result = data.Result;
            }
            catch (ApiException apiex)
            {
                // Only 401 and 504 change the flag; for example a 500 matches neither check, so
                // resultFlag stays success although the method returns false.
                if (apiex.StatusCode==HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                if (apiex.StatusCode == HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
            }
            catch (WebException we)
            {

                var ce = we.Status;
             
                resultFlag = (int)ErrorCode.Other_Exception;
            }
            catch (Exception e)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // Runs after success and after each caught exception, once resultFlag holds its
                // final value for this call.
                RefreshDataEvent();
            }
            return result;
        }
    
    }
}
