/*
 * Fetches a paged list or a single detail through a Refit-generated client and exposes the results
 * for binding. The constructor's type argument picks the mode: "medical" creates listmedicalinfo
 * and starts loading page 1, "detail" creates medicalInfoDetail, and any other value leaves both
 * null. Each loader first resets resultFlag to success, maps failures to an ErrorCode value and,
 * except LoadNextPage, raises RefreshDataEvent when done. Because the loaders are async void,
 * callers learn of completion only through that event and should read resultFlag and the data in
 * its handler.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Ralnerex.Framework;
using Ralnerex.Framework.Model;

using Refit;

#endregion


namespace PocketDoctor
{
	public class MedicalInfoViewModel
	{

		/// <summary>
		/// Null unless the view model was built with "medical"; all the list loaders dereference
		/// it.
		/// </summary>
		public ObservableCollection<MedicalInfoEntityy> listmedicalinfo;

		/// <summary>
		/// Page number of the last page loaded into the list, starting at 1; only RefreshCurrent
		/// and LoadNextPage change it.
		/// </summary>
		private int medicalPage = 1;

		private int medicalPagesize = 20;

        //医学速查的地址

        public string MedicalHost = "http://203.0.113.10:8090";

        private IMedicalInfoApi apiMedicalInfo;
        

        /// <summary>
        /// Handlers should be attached right after construction, before the first load finishes,
        /// because every loader but LoadNextPage invokes the event directly in its finally block.
        /// </summary>
        public delegate void RefreshDataDelegate();

        /// <summary>
        /// 刷新数据事件
        /// </summary>
        public event RefreshDataDelegate RefreshDataEvent;

        /// <summary>
        /// Holds an ErrorCode value cast to int, giving the outcome of the most recent request.
        /// </summary>
        public int resultFlag { get; set; }

		//application对象
        public ApplicationService applicationService = new ApplicationService();

        public MedicalInfoDetailEntity medicalInfoDetail;

        public MedicalInfoViewModel(string type)
        {
            apiMedicalInfo = RestService.For<IMedicalInfoApi>(MedicalHost);
            resultFlag = (int)ErrorCode.success;
            if (type.Equals("medical"))
            {
				listmedicalinfo = new ObservableCollection<MedicalInfoEntityy>();
				GetMedicalInfo(medicalPage, medicalPagesize);
            }
            else if(type.Equals("detail"))
            {
                medicalInfoDetail = new MedicalInfoDetailEntity();
            }
        }

		/// <summary>
		/// 获取医学速查列表
		/// </summary>
		/// <param name="page"></param>
		/// <param name="pagesize"></param>
		public async void GetMedicalInfo(int page, int pagesize)
        {
			try
			{
				resultFlag = (int)ErrorCode.success;
				// 开启loading
				using (UserDialogs.Instance.Loading("加载中"))
				{
					// The loading dialog stays up until this await completes or throws, since
					// leaving the using block disposes it.
					var result = await apiMedicalInfo.GetMedicalInfo(page, pagesize);
					if (result != null)
					{
						foreach (var item in result)
						{
							// Items are appended, so calling this twice with the same page adds
							// duplicates; the page arguments are not recorded in medicalPage.
							listmedicalinfo.Add(new MedicalInfoEntityy(item));
						}
					}
				}
				
			}
			catch (ApiException ae)
			{
				//鉴权失败
				if (ae.StatusCode == HttpStatusCode.Unauthorized)
				{
					resultFlag = (int)ErrorCode.unauthorized;
				}
				//网关超时
				else if (ae.StatusCode == HttpStatusCode.GatewayTimeout)
				{
					resultFlag = (int)ErrorCode.GatewayTimeout;
				}
				else
				{
					resultFlag = (int)ErrorCode.General_Exception;
				}
			}
			catch (WebException we)
			{//网络状态异常
				// Only a connection failure maps to Other_Exception; any other WebException counts
				// as a general failure.
				if (we.Status == WebExceptionStatus.ConnectFailure)
				{
					resultFlag = (int)ErrorCode.Other_Exception; 
				}
				else
				{
					resultFlag = (int)ErrorCode.General_Exception;
				}
			}
			catch (Exception)
			{
				resultFlag = (int)ErrorCode.General_Exception;
			}
			finally
			{
				//通知界面刷新
				RefreshDataEvent.Invoke();
			}
			
		}


		/// <summary>
		/// 根据html网址访问中间层获取
		/// </summary>
		/// <param name="url"></param>
        public async void GetMedicalInfoText(string url)
		{
			resultFlag = (int)ErrorCode.success;
			try
			{
				//开启loaing
				using (UserDialogs.Instance.Loading("加载中"))
				{
					var result = await apiMedicalInfo.GetMedicalText(url);
					if (result != null)
					{
                        // A null result keeps the previous detail object while resultFlag stays
                        // success.
                        medicalInfoDetail = result;
					}
				}
			}
			catch (ApiException ae)
			{
				if (ae.StatusCode == HttpStatusCode.Unauthorized)
				{
					resultFlag = (int)ErrorCode.unauthorized;
				}
				//网关超时
				else if (ae.StatusCode == HttpStatusCode.GatewayTimeout)
				{
					resultFlag = (int)ErrorCode.GatewayTimeout;
				}
				else
				{
					resultFlag = (int)ErrorCode.General_Exception;
				}
			}
			catch (WebException we)
			{//网络状态异常
				if (we.Status == WebExceptionStatus.ConnectFailure)
				{
					resultFlag = (int)ErrorCode.Other_Exception; 
				}
				else
				{
					resultFlag = (int)ErrorCode.General_Exception;
				}
			}
			catch (Exception)
			{
				resultFlag = (int)ErrorCode.General_Exception;
			}
			finally
			{
				//通知界面刷新
				RefreshDataEvent.Invoke();
			}
		}


		/// <summary>
		/// 刷新当前页面
		/// </summary>
		public async void RefreshCurrent()
		{
			resultFlag = (int)ErrorCode.success;
			this.medicalPage = 1;
			// The list is emptied before the request, so bound views show no items while page 1
			// reloads, and stay empty if the request fails; no loading dialog is shown here.
			this.listmedicalinfo.Clear();
			try
			{
                var result = await apiMedicalInfo.GetMedicalInfo(medicalPage, medicalPagesize);
				if (result != null)
				{
                    foreach (var item in result)
                    {
                        this.listmedicalinfo.Add(new MedicalInfoEntityy(item));
                    }
				}
			}
			catch (ApiException ae)
			{
				//鉴权失败
				if (ae.StatusCode == HttpStatusCode.Unauthorized)
				{
					resultFlag = (int)ErrorCode.unauthorized;
				}
				//网关超时
				else if (ae.StatusCode == HttpStatusCode.GatewayTimeout)
				{
					resultFlag = (int)ErrorCode.GatewayTimeout;
				}
				else
				{
					resultFlag = (int)ErrorCode.General_Exception;
				}
			}
			catch (WebException we)
			{//网络状态异常
				if (we.Status == WebExceptionStatus.ConnectFailure)
				{
					resultFlag = (int)ErrorCode.Other_Exception; 
				}
				else
				{
					resultFlag = (int)ErrorCode.General_Exception;
				}
			}
			catch (Exception)
			{
				resultFlag = (int)ErrorCode.General_Exception;
			}
			finally{
				//通知界面刷新
				RefreshDataEvent.Invoke();
			}
		}

		/// <summary>
		/// 加载下一页的数据,返回是否已经加载到底部
		/// </summary>
		/// <returns></returns>
		public async Task<bool> LoadNextPage()
		{
			resultFlag = (int)ErrorCode.success;
			// Example: with pages 1 and 2 loaded, this requests page 3 of 20 items; a null result
			// or an exception drops medicalPage back to 2, so the next call asks for page 3 again.
			this.medicalPage += 1;
			try
			{
				var result = await apiMedicalInfo.GetMedicalInfo(medicalPage, medicalPagesize);
				if (result != null)
				{
                    foreach (var item in result)
                    {
                        this.listmedicalinfo.Add(new MedicalInfoEntityy(item));
                    }
					// True means a page arrived and was appended, even one with no items; this
					// method never raises RefreshDataEvent.
					return true;
				}
			}
			catch (ApiException ae)
			{
				if (ae.StatusCode == HttpStatusCode.Unauthorized)
				{
					resultFlag = (int)ErrorCode.unauthorized;
				}
					//网关超时
				else if (ae.StatusCode == HttpStatusCode.GatewayTimeout)
				{
					resultFlag = (int)ErrorCode.GatewayTimeout;
				}
			}
			catch (WebException we)
			{//网络状态异常
				if (we.Status == WebExceptionStatus.ConnectFailure)
				{
					resultFlag = (int)ErrorCode.Other_Exception; 
				}
			}
			catch (Exception)
			{
				resultFlag = (int)ErrorCode.General_Exception;
			}
			// Reached only on a null result or a caught exception, undoing the increment above.
			this.medicalPage -= 1;
			return false;
		}
	}
}
