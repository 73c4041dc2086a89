/*
 * Pages a list of records from a REST API into an observable collection, sends add and update
 * requests, and manages images picked or photographed for a form before uploading them. Which
 * collections exist depends on the type string given to the constructor: list methods need the
 * "employtrain" instance, and image methods need one of the other two. Network methods report
 * failure through the shared resultFlag field instead of throwing. Several methods raise
 * RefreshDataEvent so the page can reread the collections and resultFlag. Image state lives in
 * three parallel lists that the pick, take, remove, upload and delete methods all read and change.
 */
using Acr.UserDialogs;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Media.Plugin;
using Media.Plugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace PocketDoctor
{
    public class EmployTrainViewModel : XLabs.Forms.Mvvm.ViewModel
    {
        //ListView数据源绑定
        public ObservableCollection<EmployTrainEntity> list_employtrain;
        /// <summary>
        /// Refit client built over the shared HttpClient from AppGlobal; every list, add and update
        /// call goes through it with AppGlobal.Token.
        /// </summary>
        IEmployTrainApi employTrainApi = Refit.RestService.For<IEmployTrainApi>(AppGlobal.GetHttpclient());
        /// <summary>
        /// Page size used by RefreshListView and LoasNextPage; GetEmployTrain takes its own size
        /// argument instead.
        /// </summary>
        private int pageSize = 20;
        /// <summary>
        /// Index of the last page loaded, counting from 0; reset to 0 by GetEmployTrain and
        /// RefreshListView and advanced by LoasNextPage.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// Outcome of the latest network call as an ErrorCode value; each such method sets it to
        /// success first and overwrites it only in its catch blocks, so callers read it after the
        /// call or inside RefreshDataEvent.
        /// </summary>
        public int resultFlag;
        /// <summary>
        /// Scratch flag for the duplicate check in TakePictureMemo.
        /// </summary>
        private bool IsImageSelected = false;
        /// <summary>
        /// Set true after an image is added and false after one is removed, for the page to read
        /// when RefreshDataEvent fires.
        /// </summary>
        public bool ImageStatus;
        public bool NeedLoadMore = true;
        //Patient Memo new image
        public ObservableCollection<MemoImageEntity> patient_inmemo_image { get; set; } // new image resource
        public List<string> list_memo_image { get; set; }//For Putting Whole Picture
        /// <summary>
        /// Index 0 holds the entry seeded by the constructor, so thumbnail i+1 pairs with
        /// list_memo_image[i]; DeleteUploadedFile relies on this by starting at 1.
        /// </summary>
        public List<string> list_memo_imageshink { get; set; }//For Putting Shinked Picture

        public delegate void RefreshDataDelegate();//Refresh Data Delegate
        public event RefreshDataDelegate RefreshDataEvent;// Refresh Data Event

        private IApplicationApi applicationApi = Refit.RestService.For<IApplicationApi>(AppGlobal.GetHttpclient());

        /// <summary>
        /// Holds the two paths from the latest ResizeBitmap call: index 0 is stored as full size,
        /// index 1 as the shrunk copy.
        /// </summary>
        List<string> list_Image = null;//For putting path of image(whole and shinked)

        public ApplicationService applicationService = new ApplicationService();

        public EmployTrainViewModel()
        {
        }
        /// <summary>
        /// Builds only the collections one screen needs: "employtrain" creates the list, while
        /// "suggestionadd" and "employtrainedit" create identical image state. Any other value, or
        /// the parameterless constructor, leaves them all null, and a null type throws at Equals.
        /// </summary>
        public EmployTrainViewModel(string type)
        {
            if (type.Equals("employtrain"))
            {
                list_employtrain = new ObservableCollection<EmployTrainEntity>();
            }
            else if (type.Equals("suggestionadd")) {
                patient_inmemo_image = new ObservableCollection<MemoImageEntity>();
                list_Image = new List<string>();
                list_memo_image = new List<string>();
                list_memo_imageshink = new List<string>();
                // This fixed first thumbnail entry has no full-size partner in list_memo_image.
                list_memo_imageshink.Add("bq_tianjiatupian_icon");
            }
            else if (type.Equals("employtrainedit"))
            {
                patient_inmemo_image = new ObservableCollection<MemoImageEntity>();
                list_Image = new List<string>();
                list_memo_image = new List<string>();
                list_memo_imageshink = new List<string>();
                list_memo_imageshink.Add("bq_tianjiatupian_icon");
            }
           
        }

        /// <summary>
        /// Add New Image
        /// </summary>
        /// <param name="listImage"></param>
        public void AddPatientInMemoImage(string listImage)
        {
            // Wraps the given path in a MemoImageEntity; only patient_inmemo_image changes, not
            // the two path lists.
            patient_inmemo_image.Add(new MemoImageEntity(listImage));

        }

        /// <summary>
        /// Removes the first entry whose MemoImageShink equals the given path and stops; with no
        /// match the collection is unchanged. The path lists are handled separately by
        /// RemoveImagePath.
        /// </summary>
        public void RemovePatientInMemoImage(string listImage)
        {

            for (int i = 0; i < patient_inmemo_image.Count; i++)
            {
                if (patient_inmemo_image[i].MemoImageShink == listImage)
                {
                    var item = patient_inmemo_image[i];
                    patient_inmemo_image.Remove(item);
                    Task.Delay(200);
                    break;
                }
            }

        }

        /// <summary>
        /// Loads one page into a fresh collection and reports through RefreshDataEvent, since as
        /// async void it cannot be awaited. The page argument is sent as given, but currentPage is
        /// reset to 0, so a later LoasNextPage asks for page 1 whichever page was loaded here.
        /// </summary>
        public async void GetEmployTrain(int page,int pagesize)
        {
            resultFlag = (int)ErrorCode.success;
            currentPage = 0;
            try
            {
                // The loading dialog stays up until the request and list build finish, and is
                // disposed even when an exception passes to the catch blocks.
                using (var loadingDialog = UserDialogs.Instance.Loading("加载中"))
                {
                    // A new collection replaces the field instead of being cleared, so anything
                    // holding the old instance must read list_employtrain again when
                    // RefreshDataEvent fires.
                    list_employtrain = new ObservableCollection<EmployTrainEntity>();
                    dbApiMessage<List<ApiEmployTrain>> message = await employTrainApi.GetEmployTrain(page, pagesize, AppGlobal.Token);
                    // Items are taken only when MessageType is "0"; any other reply leaves the new
                    // list empty with resultFlag still at success.
                    if (message != null && message.Result != null&&message.MessageType.Equals("0"))
                    {
                        foreach (ApiEmployTrain entity in message.Result)
                        {
                            list_employtrain.Add(new EmployTrainEntity(entity));
                        }
                        resultFlag = (int)ErrorCode.success;
                    }
                }
               
            }
            catch (Refit.ApiException e)
            {
                // Only 401 and 504 get their own codes; other HTTP error statuses leave resultFlag
                // at success.
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;

                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

            }
            catch (System.Net.WebException we) {

                // Only ReceiveFailure sets a code; other WebException statuses leave resultFlag at
                // success.
                if (we.Status == WebExceptionStatus.ReceiveFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally {
                // Runs after success and after every caught failure, so the page updates in both
                // cases.
                RefreshDataEvent();
            }
        }

        /// <summary>
        /// Returns the server's integer result when MessageType is "0", and -1 for any other reply,
        /// a null reply or any exception; resultFlag tells which error occurred.
        /// </summary>
        public async Task< int> AddEmployTrain(ApiEmployTrain entity)
        {
            resultFlag = (int)ErrorCode.success;
            int result = 0;
            try
            {
                
                dbApiMessage<int> message = await employTrainApi.AddEmployTrain(entity, AppGlobal.Token);
                if (message != null && message.MessageType.Equals("0"))
                {
                    result = message.Result;
                }
                else
                {
                    result = -1;
                }
                return result;
            }
            catch (Refit.ApiException e)
            {
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;

                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                result = -1;
                return result;
            }
            catch (System.Net.WebException we)
            {

                if (we.Status == WebExceptionStatus.ReceiveFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                result = -1;
                return result;
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                result = -1;
                return result;
            }
        }

        /// <summary>
        /// Unlike AddEmployTrain, MessageType is not checked: any non-null reply passes its Result
        /// through, and -1 comes back only for a null reply or an exception.
        /// </summary>
        public async Task< int> UpdateEmployTrain(ApiEmployTrain entity)
        {
            resultFlag = (int)ErrorCode.success;
            int result = -1;
            try
            {

                dbApiMessage<int> message = await employTrainApi.UpdateEmployTrain(entity, AppGlobal.Token);
                if (message != null)
                {
                    result = message.Result;
                }
               
                return result;
            }
            catch (Refit.ApiException e)
            {
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;

                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                return result;
            }
            catch (System.Net.WebException we)
            {

                if (we.Status == WebExceptionStatus.ReceiveFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return result;
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return result;
            }
        }

        /// <summary>
        /// 下拉刷新列表
        /// </summary>
        /// <returns></returns>
        public async Task RefreshListView()
        {
            // Clears the existing collection in place, so bound views see the change, then reloads
            // page 0 and resets paging so LoasNextPage continues from page 1.
            resultFlag = (int)ErrorCode.success;
            currentPage = 0;
            try
            {
                // Clearing happens before the request, so a failed call leaves the list empty.
                this.list_employtrain.Clear();
                dbApiMessage<List<ApiEmployTrain>> message = await employTrainApi.GetEmployTrain(currentPage, pageSize, AppGlobal.Token);
                if (message != null && message.Result != null && message.MessageType.Equals("0"))
                {
                    foreach (ApiEmployTrain entity in message.Result)
                    {
                        list_employtrain.Add(new EmployTrainEntity(entity));
                    }
                    resultFlag = (int)ErrorCode.success;
                }
                
            }
            catch (Refit.ApiException e)
            {
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;

                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

            }
            catch (System.Net.WebException we)
            {

                if (we.Status == WebExceptionStatus.ReceiveFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally {
                RefreshDataEvent();
  
            }
        }

        /// <summary>
        /// ListView加载下一页数据
        /// </summary>
        /// <returns></returns>
        public async Task<bool> LoasNextPage()
        {
            // Advances currentPage before the request and rolls it back when no valid reply
            // arrives. With currentPage at 2 the call asks for page 3; on an exception or a
            // MessageType other than "0" it returns false and currentPage is 2 again. An empty
            // page still returns true and keeps the advance.
            resultFlag = (int)ErrorCode.success;
            bool result = false;
            try
            {
                currentPage = currentPage + 1;
                dbApiMessage<List<ApiEmployTrain>> message = await employTrainApi.GetEmployTrain(currentPage, pageSize, AppGlobal.Token);
                if (message != null && message.Result != null && message.MessageType.Equals("0"))
                {
                    foreach (ApiEmployTrain entity in message.Result)
                    {
                        list_employtrain.Add(new EmployTrainEntity(entity));
                    }
                    result = true;
                }
            }
            catch (Refit.ApiException e)
            {
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;

                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }

            }
            catch (System.Net.WebException we)
            {
                if (we.Status == WebExceptionStatus.ReceiveFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;

            }

            // Rolling back means a retry asks for the same page again instead of skipping it.
            if (!result)
            {
                currentPage = currentPage - 1;
            }
            return result;
        }

        /// <summary>
        /// Pick Photo
        /// </summary>
        /// <returns></returns>
        public async Task SelectPicture()
        {
            // Requires the camera to be available as well as photo picking, otherwise only a toast
            // is shown. A picked file is renamed and resized, its two paths are appended to the
            // path lists, and the thumbnail is added to patient_inmemo_image. No duplicate check
            // is made here, and any exception ends the method silently.
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    ShowToast(ToastNotificationType.Info, "状态不可用");
                    return;
                }

                MediaFile file = await CrossMedia.Current.PickPhotoAsync();

                if (file == null)
                    return;

                // ResizeBitmap receives the renamed path, not the path the picker returned.
                string path = DependencyService.Get<IUtilFile>().RenameFileName(file.Path);

                list_Image = DependencyService.Get<IUtilPicture>().ResizeBitmap(path);

                // Both lists grow together so their pairing stays intact.
                list_memo_image.Add(list_Image[0]);
                list_memo_imageshink.Add(list_Image[1]);

                patient_inmemo_image.Add(new MemoImageEntity(list_Image[1]));
                ImageStatus = true;
                // Raised only when an image was added; early returns and exceptions skip it.
                RefreshDataEvent();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// From Camera
        /// </summary>
        /// <returns></returns>
        public async Task TakePictureMemo()
        {
            // Works like SelectPicture but takes a new photo with default options, and skips
            // adding it when its full-size path is already in list_memo_image, showing a toast
            // instead.
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    ShowToast(ToastNotificationType.Info, "状态不可用");
                    return;
                }

                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {

                });

                if (file == null)
                    return;

                string path = DependencyService.Get<IUtilFile>().RenameFileName(file.Path);

                list_Image = DependencyService.Get<IUtilPicture>().ResizeBitmap(path);

                IsImageSelected = false;
                // Linear scan by exact full-size path; the flag ends true only on a match, which
                // breaks the loop.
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
                }
                else
                {
                    list_memo_image.Add(list_Image[0]);
                    list_memo_imageshink.Add(list_Image[1]);

                    patient_inmemo_image.Add(new MemoImageEntity(list_Image[1]));
                    ImageStatus = true;
                    RefreshDataEvent();
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Uploads each local full-size image in order, treating entries containing "http" as
        /// already on the server. Returns false at the first null reply or Result other than
        /// "success", leaving earlier uploads done; an empty list returns false. With one remote
        /// and one local path, the remote sets true, then the local must reply "success". After an
        /// exception the value reached so far is returned, which can be true.
        /// </summary>
        public async Task<bool> UploadFile()
        {
            bool isResult = false;
            resultFlag = (int)ErrorCode.success;
            try
            {
                for (int i = 0; i < list_memo_image.Count; i++)
                {
                    if (list_memo_image[i].Contains("http"))
                    {
                        isResult = true;
                    }
                    else {
                        // The upload is named by the text after the last '/' of the local path.
                        string filename = GetFileNameFromPath(list_memo_image[i]);
                        System.IO.Stream stream = DependencyService.Get<IUtilFile>().GetFileStream(list_memo_image[i]);
                        dbApiMessage<string> message = await applicationApi.UploadFileSuggestion(filename, stream, AppGlobal.Token);
                        if (message != null)
                        {
                            if (message.Result.Equals("success"))
                            {
                                isResult = true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return isResult;
            }
            catch (Refit.ApiException e)
            {
                if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;

                }
                else if (e.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                return isResult;
            }
            catch (System.Net.WebException we)
            {

                if (we.Status == WebExceptionStatus.ReceiveFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return isResult;
            }
            catch (Exception ex)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return isResult;
            }
        }

        /// <summary>
        /// Deletes local copies of full-size and shrunk images, skipping any path containing
        /// "http"; the thumbnail loop starts at 1 to pass over the seeded entry. The return value
        /// reflects only the last delete attempted, and is false when none was attempted.
        /// </summary>
        public bool DeleteUploadedFile()
        {
            bool isResult = false;
            foreach (string filepath in list_memo_image)
            {
                if (!filepath.Contains("http"))
                {
                    isResult = DependencyService.Get<IUtilFile>().DeleteFile(filepath);
                }
            }
            for (int i = 1; i < list_memo_imageshink.Count; i++)
            {
                if (!list_memo_imageshink[i].Contains("http"))
                {
                    isResult = DependencyService.Get<IUtilFile>().DeleteFile(list_memo_imageshink[i]);
                }
            }
            return isResult;
        }

        /// <summary>
        /// Delegates to the platform file helper and ignores any exception it throws.
        /// </summary>
        public void DeleteAllUploadedFile()
        {
            try
            {
                DependencyService.Get<IUtilFile>().DeleteAllUploadFile();
            }
            catch (Exception e)
            {

            }
        }


        /// <summary>
        /// remove image path
        /// </summary>
        /// <param name="imagePath"></param>
        public void RemoveImagePath(string imagePath)
        {
            // Takes a thumbnail path. A remote one is removed as the same string from both lists.
            // For a local one, the full-size entry is the first path containing the thumbnail's
            // file name; with no match, path stays empty and nothing is dropped from
            // list_memo_image. patient_inmemo_image is not changed here.
            string path = "";
            if (imagePath.Contains("http"))
            {
                list_memo_image.Remove(imagePath);
                list_memo_imageshink.Remove(imagePath);
                ImageStatus = false;
                RefreshDataEvent();
                return;
            }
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
        /// Method to get the file name after the last / character of a file path
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public string GetFileNameFromPath(string filepath)
        {
            // For "a/b/c.jpg" the last '/' is at 3, so the substring starts at 4 with length 9 - 3
            // - 1 = 5, giving "c.jpg". With no '/', LastIndexOf gives -1 and the whole string is
            // returned.
            return filepath.Substring(filepath.LastIndexOf('/') + 1, (filepath.Length - filepath.LastIndexOf('/') - 1));
        }

        /// <summary>
        /// Toast shown for one second, titled with a fixed prefix plus the lowercased notification
        /// type; callers do not wait for it.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 "
                + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }
    }
}
