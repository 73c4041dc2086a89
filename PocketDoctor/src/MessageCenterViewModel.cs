/*
 * Loads pages of notices from MessageCenterApiService into affiche_entity, colouring those whose
 * creation time matches a stored read-status record. Page and NeedLoadMore hold the paging
 * position shared by all three loaders: GetAfficeSystem reloads at the current page, LoadNextPage
 * appends the next one, and RefreshCurrent goes back to page 0. Failures are not thrown to
 * callers; they are turned into an ErrorCode value in resultFlag. GetAfficeSystem and
 * RefreshCurrent announce completion only through RefreshDataEvent, which must have a subscriber
 * before either finishes, because it is invoked without a null check.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Acr.UserDialogs;
using Xamarin.Forms;
using System.Threading.Tasks;
using Refit;

namespace PocketDoctor
{
    public class MessageCenterViewModel
    {
        /// <summary>
        /// 通知相关类
        /// </summary>
        public ObservableCollection<AfficheEntity> affiche_entity { get; set; }
        public ObservableCollection<AttachmentEntity> attach_entity { get; set; }
        private MessageCenterApiService api;
        /// <summary>
        /// 是否需要加载更多
        /// </summary>
        public bool NeedLoadMore = true;
        /// <summary>
        /// 请求结果标志
        /// 1--権限が不足でございます。
        /// 2--タイムアウトエラー
        /// 3–接続タイムアウトエラー
        /// 4--その他のエラー
        /// </summary>
        public int resultFlag { get; set; }
        /// <summary>
        /// 分页Page
        /// </summary>
        private int Page;

        public ApplicationService applicationService = new ApplicationService();
        public MessageCenterViewModel()
        {
            // Page keeps its default of 0, so the first fetch asks for page 0.
            resultFlag = (int)ErrorCode.success;
            affiche_entity = new ObservableCollection<AfficheEntity>();
            api = new MessageCenterApiService();
        }
        /// <summary>
        /// 服务器获取数据
        /// </summary>
        public async void GetAfficeSystem(int type)
        {
            try
            {
                // Page is not reset here, so after LoadNextPage calls this reloads whatever page
                // was reached last.
                resultFlag = (int)ErrorCode.success;
                using (var dialog = UserDialogs.Instance.Loading("加载中"))
                {
                    // Cleared before the request, so the list stays empty if the request fails or
                    // returns nothing usable.
                    affiche_entity.Clear();
                    var message = await api.GetAfficeSystem(type, Page, AppGlobal.PageSize);
                    // Only MessageType "0" with a non-null Result counts as data; any other reply
                    // leaves the list empty while resultFlag stays success.
                    if (message != null && message.Result != null && message.MessageType == "0")
                    {
                        var read = App.Database.GetAfficeStatus();
                        foreach (ApiAffiche item in message.Result)//加载网络数据
                        {
                            AfficheEntity info = new AfficheEntity(item);
                            foreach(dbAfficheStatus status in read)
                            {
                                // Read status is matched by formatting CreateTime with the
                                // culture-dependent "F" full date/time pattern and comparing it to
                                // the stored string. A notice without CreateTime throws here, and
                                // the general catch reports it.
                                if(info.CreateTime.Value.ToString("F") == status.CreateTime)
                                {
                                    info.color = Color.FromHex("3F48CC");
                                }
                            }
                            affiche_entity.Add(info);
                        }
                    }
                }
            }
            catch (ApiException tex)
            {
                // HTTP 401 maps to unauthorized, 504 to GatewayTimeout, and every other status to
                // General_Exception.
                if (tex.StatusCode == System.Net.HttpStatusCode.Unauthorized)//登录超时
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (tex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)//网关超时
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (WebException wex)
            {
                // A failed connection maps to Other_Exception; any other web failure maps to
                // General_Exception.
                if (wex.Status == WebExceptionStatus.ConnectFailure)//接続タイムアウトエラー
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // Raised on success and failure alike, so subscribers must check resultFlag to
                // know which happened.
                RefreshDataEvent.Invoke();
            }
        }
        /// <summary>
        /// 加载更多数据
        /// </summary>
        public async Task<bool> LoadNextPage(int type)
        {
            // The page is advanced before the request and moved back on every failure path, so a
            // failed load retries the same page next time; e.g. Page 2 → 3, request fails → 2.
            Page++;
            try
            {
                resultFlag = (int)ErrorCode.success;
                var message = await api.GetAfficeSystem(type, Page, AppGlobal.PageSize);
                if (message != null && message.Result != null && message.MessageType == "0")
                {
                    var read = App.Database.GetAfficeStatus();
                    foreach (ApiAffiche item in message.Result)
                    {
                        AfficheEntity info = new AfficheEntity(item);
                        foreach (dbAfficheStatus status in read)
                        {
                            // Unlike the other two loaders, a missing CreateTime is skipped here
                            // and that notice just stays uncoloured.
                            if(info.CreateTime.HasValue && info.CreateTime.Value.ToString("F") == status.CreateTime)
                            {
                                info.color = Color.FromHex("3F48CC");
                            }
                        }
                        affiche_entity.Add(info);
                    }
                    // An empty page stops further paging but still counts as a successful request
                    // and returns true.
                    if (message.Result.Count == 0)
                    {
                        NeedLoadMore = false;
                    }
                    return true;
                }
                else
                {
                    // An unusable reply returns false with resultFlag still success.
                    Page--;
                    return false;
                }
            }
            catch (ApiException tex)
            {
                // Statuses other than 401 and 504 leave resultFlag at success even though false is
                // returned.
                if (tex.StatusCode == System.Net.HttpStatusCode.Unauthorized)//登录超时
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (tex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)//网关超时
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                Page--;
                return false;
            }
            catch (WebException wex)
            {
                // Web failures other than ConnectFailure also leave resultFlag at success.
                if (wex.Status == WebExceptionStatus.ConnectFailure)//接続タイムアウトエラー
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                Page--;
                return false;
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                Page--;
                return false;
            }
        }
        /// <summary>
        /// 刷新当前数据
        /// </summary>
        public async void RefreshCurrent(int type)
        {
            // Paging restarts at page 0 and more pages are allowed again.
            Page = 0;
            NeedLoadMore = true;
            // Results are collected in a separate collection, so the current list stays visible
            // while the request runs.
            ObservableCollection<AfficheEntity> refreshed = new ObservableCollection<AfficheEntity>();
            try
            {
                resultFlag = (int)ErrorCode.success;
                var message = await api.GetAfficeSystem(type, Page, AppGlobal.PageSize);
                if (message != null && message.Result != null && message.MessageType == "0")
                {
                    var read = App.Database.GetAfficeStatus();
                    foreach (ApiAffiche item in message.Result)//加载网络数据
                    {
                        AfficheEntity info = new AfficheEntity(item);
                        foreach (dbAfficheStatus status in read)
                        {
                            if (info.CreateTime.Value.ToString("F") == status.CreateTime)
                            {
                                info.color = Color.FromHex("3F48CC");
                            }
                        }
                        refreshed.Add(info);
                    }
                }
                // The old collection is emptied, which notifies any view bound to it, and then
                // replaced by the new instance; the new items reach the UI only through readers of
                // affiche_entity, e.g. RefreshDataEvent handlers. On failure execution never gets
                // here, so the old list is kept.
                affiche_entity.Clear();
                affiche_entity = refreshed;
            }
            catch (ApiException tex)
            {
                if (tex.StatusCode == System.Net.HttpStatusCode.Unauthorized)//登录超时
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (tex.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)//网关超时
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (WebException wex)
            {
                if (wex.Status == WebExceptionStatus.ConnectFailure)//接続タイムアウトエラー
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                else
                {
                    resultFlag = (int)ErrorCode.General_Exception;
                }
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                // Raised whether or not the refresh succeeded.
                RefreshDataEvent.Invoke();
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        public event RefreshDataDelegate RefreshDataEvent;
        /// <summary>
        /// Handlers take no arguments and read resultFlag and affiche_entity from the view model.
        /// </summary>
        public delegate void RefreshDataDelegate();
    }
}
