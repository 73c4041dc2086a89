/*
 * Holds the state behind adverse-event screens. It submits an adverse event through a Refit
 * client, fills fixed lists of severity levels, sub-types and departments, and collects photos
 * picked or taken for the report. The constructor argument decides which lists exist, so each
 * instance serves one kind of screen. The loaders and the image-adding methods set an ErrorCode
 * value in resultFlag and then raise RefreshDataEvent, and the page reads resultFlag and the lists
 * in its handler. Each added picture's paths are kept in two parallel lists, plus an observable
 * collection that drives the display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Media.Plugin;
using Media.Plugin.Abstractions;
using Refit;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
    public class AdverseEventViewModel
    {
        /// <summary>
        /// Bound collection of thumbnail entries; each added picture appends one MemoImageEntity
        /// built from index 1 of the ResizeBitmap result.
        /// </summary>
        public ObservableCollection<MemoImageEntity> patient_inmemo_image { get; set; }
        /// <summary>
        /// Index 0 paths from ResizeBitmap, one per added picture; TakePictureMemo checks a new
        /// capture against this list to reject duplicates.
        /// </summary>
        public List<string> list_memo_image { get; set; }
        /// <summary>
        /// Index 1 paths, appended in step with list_memo_image; RemoveImagePath removes from here
        /// by exact path.
        /// </summary>
        public List<string> list_memo_imageshink { get; set; }

        private int pageSize = 20;
        /// <summary>
        /// Last ResizeBitmap result, overwritten by each pick or capture; its index 0 and 1 are
        /// read right after it is assigned.
        /// </summary>
        public List<string> list_Image;
        /// <summary>
        /// Result of TakePictureMemo's duplicate scan: true means the captured path is already in
        /// list_memo_image.
        /// </summary>
        public bool IsImageSelected;
        /// <summary>
        /// ErrorCode of the last operation as an int; reset to success at the start of each loader
        /// or post and overwritten in the catch blocks, then read by the page when RefreshDataEvent
        /// fires.
        /// </summary>
        public int resultFlag;
        private int currentPage;
        /// <summary>
        /// Set true after a picture is added and false after one is removed.
        /// </summary>
        public bool ImageStatus;
        /// <summary>
        /// Names the list the last loader filled ("parent", "child" or "depart"), so one refresh
        /// handler can tell which list changed.
        /// </summary>
        public string currAdverse = "";

        /// <summary>
        /// Refit client built once per instance from the shared HttpClient; the token is passed to
        /// each call as an argument.
        /// </summary>
        private IAdverseEventApi adverseEventApi = RestService.For<IAdverseEventApi>(AppGlobal.GetHttpclient());

        public delegate void RefreshDataDelegate();
        /// <summary>
        /// Raised with no arguments and invoked without a null check, so a handler must be attached
        /// before any method that raises it runs.
        /// </summary>
        public event RefreshDataDelegate RefreshDataEvent;

        public AdverseEventViewModel()
        {

        }

        /// <summary>
        /// Creates only the lists for the matching type and leaves the rest null. For example,
        /// "adversetype" creates the parent and child lists but not list_adversedepart, so
        /// GetAdverseEventDepart would throw at Clear. An unknown type creates no lists, and a null
        /// type throws at Equals.
        /// </summary>
        public AdverseEventViewModel(string type)
        {
            if (type.Equals("adverseadd"))
            {
                patient_inmemo_image = new ObservableCollection<MemoImageEntity>();
                list_Image = new List<string>();
                list_memo_image = new List<string>();
                list_memo_imageshink = new List<string>();
            }
            if(type.Equals("adversetype"))
            {
                list_adversechild_type = new List<AdverseEventTypeEntity>();
                list_adverseparent_type = new List<AdverseEventTypeEntity>();
            }
            if(type.Equals("adversedepart"))
            {
                list_adversedepart = new List<AdverseEventTypeEntity>();
            }
        }
        public List<AdverseEventTypeEntity> list_adverseparent_type { get; set; }
        public List<AdverseEventTypeEntity> list_adversechild_type { get; set; }

        public List<AdverseEventTypeEntity> list_adversedepart { get; set; }

        /// <summary>
        /// Posts the event and returns the server's Result, or -1 when the response is null or an
        /// exception is caught.
        /// </summary>
        public async Task<int> PostAdverseEvent(ApiAdverseEvent entity)
        {
            resultFlag = (int)ErrorCode.success;
            int result=-1;
            try
            {
                dbApiMessage<int> resultMessage = await adverseEventApi.PostAdverseEvent(entity, AppGlobal.Token);
                if(resultMessage!=null)
                   result = resultMessage.Result;
                return result;
            }
            catch (Refit.ApiException exception)
            {
                // Status 401 maps to unauthorized and 504 to GatewayTimeout.
                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultFlag = (int)ErrorCode.unauthorized;
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                return result;
            }
            catch (WebException webException)
            {
                // A timeout is reported as Other_Exception.
                if (webException.Status == WebExceptionStatus.Timeout)
                    resultFlag = (int)ErrorCode.Other_Exception;
                return result;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return result;
            }

        }

        /// <summary>
        /// Appends the four severity levels with ids "1" to "4", the keys GetAdverseEventChildType
        /// switches on. The list is not cleared first, so each call adds four more entries.
        /// </summary>
        public async Task GetAdverseEventParentType()
        {
            resultFlag = (int)ErrorCode.success;
            currAdverse = "parent";
            try
            {
                list_adverseparent_type.Add(new AdverseEventTypeEntity("1", "严重"));
                list_adverseparent_type.Add(new AdverseEventTypeEntity("2", "轻微"));
                list_adverseparent_type.Add(new AdverseEventTypeEntity("3", "中度"));
                list_adverseparent_type.Add(new AdverseEventTypeEntity("4", "未知"));
            }
            catch (Refit.ApiException exception)
            {
                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultFlag = (int)ErrorCode.unauthorized;
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    resultFlag = (int)ErrorCode.GatewayTimeout;
            }
            catch (WebException webException)
            {
                if (webException.Status == WebExceptionStatus.Timeout)
                    resultFlag = (int)ErrorCode.Other_Exception;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {              
                // In finally so the page is notified whether or not filling succeeded.
                RefreshDataEvent();
            }
        }


        /// <summary>
        /// Refills the sub-type list with four entries for parent id "1" to "4"; any other id,
        /// including null, leaves it empty. The sub-type ids are empty strings, so only the names
        /// tell the entries apart.
        /// </summary>
        public async Task GetAdverseEventChildType(string parentid)
        {
            resultFlag = (int)ErrorCode.success;
            currAdverse = "child";
            // Cleared before the switch so an unknown parent id shows an empty list instead of the
            // previous parent's entries.
            list_adversechild_type.Clear();
            try
            {
                switch(parentid)
                {
                    case "1":
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "严重1"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "严重2"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "严重3"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "严重4"));
                        break;
                    case "2":
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "轻微1"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "轻微2"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "轻微3"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "轻微4"));
                        break;
                    case "3":
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "中度1"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "中度2"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "中度3"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "中度4"));
                        break;
                    case "4":
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "未知1"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "未知2"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "未知3"));
                        list_adversechild_type.Add(new AdverseEventTypeEntity("", "未知4"));
                        break;
                }
               
            }
            catch (Refit.ApiException exception)
            {
                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultFlag = (int)ErrorCode.unauthorized;
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    resultFlag = (int)ErrorCode.GatewayTimeout;
            }
            catch (WebException webException)
            {
                if (webException.Status == WebExceptionStatus.Timeout)
                    resultFlag = (int)ErrorCode.Other_Exception;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {              
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// Clears the department list and refills it with five fixed entries whose ids are empty
        /// strings.
        /// </summary>
        public async Task GetAdverseEventDepart()
        {
            resultFlag = (int)ErrorCode.success;
            currAdverse = "depart";
            list_adversedepart.Clear();
            try
            {
                list_adversedepart.Add(new AdverseEventTypeEntity("", "眼科"));
                list_adversedepart.Add(new AdverseEventTypeEntity("", "妇产科"));
                list_adversedepart.Add(new AdverseEventTypeEntity("", "外科"));
                list_adversedepart.Add(new AdverseEventTypeEntity("", "骨科"));
                list_adversedepart.Add(new AdverseEventTypeEntity("", "内分泌科"));

            }
            catch (Refit.ApiException exception)
            {
                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    resultFlag = (int)ErrorCode.unauthorized;
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                    resultFlag = (int)ErrorCode.GatewayTimeout;
            }
            catch (WebException webException)
            {
                if (webException.Status == WebExceptionStatus.Timeout)
                    resultFlag = (int)ErrorCode.Other_Exception;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                RefreshDataEvent();
            }
        }


        /// <summary>
        /// Lets the user pick a gallery photo, renames and resizes it, then appends its paths
        /// without a duplicate check. Exceptions are swallowed.
        /// </summary>
        public async Task SelectPicture()
        {
            try
            {
                // Requires both camera availability and pick support; otherwise it shows a toast
                // and adds nothing.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "状态不可用");
                    return;
                }

                MediaFile file = await CrossMedia.Current.PickPhotoAsync();
                // A cancelled pick yields null and returns without raising the event.
                if (file == null)
                    return;
                string filename = DependencyService.Get<IUtilFile>().RenameFileName(file.Path);
                // ResizeBitmap must return at least two paths: index 0 goes to list_memo_image and
                // index 1 to the thumbnail list and collection.
                list_Image = DependencyService.Get<IUtilPicture>().ResizeBitmap(filename);
                list_memo_image.Add(list_Image[0]);
                list_memo_imageshink.Add(list_Image[1]);
                patient_inmemo_image.Add(new MemoImageEntity(list_Image[1]));
                ImageStatus = true;
                RefreshDataEvent();
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Captures a photo with default options and adds it the same way as SelectPicture. It
        /// first rejects the photo with a toast if its index 0 path is already in list_memo_image.
        /// Exceptions are swallowed.
        /// </summary>
        public async Task TakePictureMemo()
        {
            try
            {
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new Media.Plugin.Abstractions.StoreCameraMediaOptions { });
                if (file == null)
                    return;
                string filename = DependencyService.Get<IUtilFile>().RenameFileName(file.Path);
                list_Image = DependencyService.Get<IUtilPicture>().ResizeBitmap(filename);
                IsImageSelected = false;
                // The flag ends true only when an exact match breaks out of the loop.
                foreach (string filepath in list_memo_image)
                {
                    if (filepath.Equals(list_Image[0]))
                    {
                        IsImageSelected = true;
                        break;
                    }
                    else
                    {
                        IsImageSelected = false;
                    }
                }
                if (IsImageSelected)
                {
                    DependencyService.Get<ISystemToast>().DisplayToast("图片已选");
                    return;
                }
                list_memo_image.Add(list_Image[0]);
                list_memo_imageshink.Add(list_Image[1]);
                patient_inmemo_image.Add(new MemoImageEntity(list_Image[1]));
                ImageStatus = true;
                RefreshDataEvent();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Removes one picture given its thumbnail path. The thumbnail is removed by exact match,
        /// while the full-size path is found by file name: "/s/a1.jpg" gives "a1.jpg", and the
        /// first list_memo_image entry containing that text is removed. Because the match is by
        /// substring, it would also hit "/x/ba1.jpg". If nothing matches, Remove("") removes
        /// nothing. patient_inmemo_image is not changed here.
        /// </summary>
        public void RemoveImagePath(string imagePath)
        {
            string path = "";
            string filename = GetFileNameFromPath(imagePath);
            foreach (string filepath in list_memo_image)
            {
                if (filepath.Contains(filename))
                {
                    path = filepath;
                    break;
                }
            }
            list_memo_image.Remove(path);

            list_memo_imageshink.Remove(imagePath);
            
            ImageStatus = false;
            RefreshDataEvent();

        }
        /// <summary>
        /// Returns the text after the last '/'. For "/x/y.jpg", LastIndexOf gives 2, the start is 3
        /// and the length is 8-2-1=5, giving "y.jpg". With no '/', LastIndexOf is -1 and the whole
        /// string is returned.
        /// </summary>
        public string GetFileNameFromPath(string filepath)                                  //根据图片路径获取文件名
        {
            return filepath.Substring(filepath.LastIndexOf('/') + 1,
                filepath.Length - filepath.LastIndexOf('/') - 1);
        }
        /// <summary>
        /// Delegates to the platform IUtilFile service and swallows any exception, so a failure is
        /// silent.
        /// </summary>
        public void DeleteAllUploadedFile()                                            //删除所有上传过的图片
        {
            try
            {
                DependencyService.Get<IUtilFile>().DeleteAllUploadFile();
            }
            catch (Exception exception)
            {

            }
        }
        #region 操作toast消息
        /// <summary>
        /// An async void method, so callers cannot await it. The title is a fixed prefix plus the
        /// lowercased notification type, and the toast lasts one second.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }
        #endregion
    }
}
