/*
 * Page for writing a new patient memo with up to eight attached images. The parameterless
 * constructor sets up the media view model and the toolbar. The constructor taking a patient id
 * chains to it, then wires the add-image, save and image-tap commands. The view model holds the
 * full and shrunk image path lists and raises RefreshDataEvent when they change, which redraws the
 * image grid through RefreshHandler. Saving writes the memo to the local database, then writes one
 * image row per attached image, raises saveorupdateevent and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XLabs.Forms.Services;
using XLabs.Platform.Services;
using XLabs.Platform.Device;
using XLabs.Ioc;
using XLabs.Platform.Services.Media;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Ralnerex.Framework;
using XLabs;
using Ralnerex.Core;
using XLabs.Serialization;

namespace PocketDoctor
{
    public partial class PatientMemoAddTemp : ContentPage
    {
        /// <summary>
        /// 保存或更新后刷新界面接口
        /// </summary>
        public delegate void saveorupdatedelegate();
        public event saveorupdatedelegate saveorupdateevent;
        ToolbarItem addImage;
        ToolbarItem saveMemo;
        MediaViewModel viewmodel;
        /// <summary>
        /// left and top are the grid column and row where the next thumbnail goes;
        /// RefreshImageHandler resets them on each redraw.
        /// </summary>
        int left = 0;
        int top = 0;
        Grid grid = new Grid();
        List<string> listImagePath = new List<string>();
        TapGestureRecognizer memoImageTap = new TapGestureRecognizer();

        MemoImageEntity memoImageEntity;
        ApiPatientInMemo apiMemo;
        ApiPatientInMemoImage apiMemoImage;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PatientMemoAddTemp()
        {
            InitializeComponent();
            this.Title = "新建便签";
            viewmodel = new MediaViewModel("media");
            // Every change to the image lists in the view model comes back here, so the grid
            // always shows the current images.
            viewmodel.RefreshDataEvent += RefreshHandler;
            addImage = new ToolbarItem { Name = "图片", Order = ToolbarItemOrder.Primary };
            saveMemo = new ToolbarItem { Name = "保存", Order = ToolbarItemOrder.Default };
            #region 页面可用按钮
            this.ToolbarItems.Add(saveMemo);
            #endregion
        }
        /// <summary>
        /// 编辑便签构造函数
        /// </summary>
        /// <param name="entity"></param>
        public PatientMemoAddTemp(string entity)
            : this()
        {

            apiMemo = new ApiPatientInMemo();
            apiMemoImage = new ApiPatientInMemoImage();
            #region 图片事件
            addImage.Command = new Command(async () =>
            {
                // The limit is eight images, and the toast is shown once the count reaches exactly
                // eight.
                if ((8 - viewmodel.list_memo_image.Count) == 0)
                {
                    Xamarin.Forms.DependencyService.Get<ISystemToast>().DisplayToast("你添加图片已达到最大数8张");
                }
                else
                {
                    // The action sheet returns null when it is dismissed, and in that case nothing
                    // happens.
                    var answer = await DisplayActionSheet("附件", null, null, new string[] { "图片", "拍照" });
                    if (answer != null)
                    {
                        switch (answer)
                        {
                            case "图片":
                                try
                                {
                                    // Any exception from picking a picture is ignored, so a failed
                                    // pick leaves the images unchanged.
                                    viewmodel.SelectPicture();
                                }
                                catch (Exception) { }
                                break;
                            case "拍照":
                                viewmodel.TakePictureMemo();
                                break;
                        }
                    }
                }
            });
            #endregion
            #region 保存标签事件
            saveMemo.Command = new Command(() =>
            {
                apiMemo.Title = memoTitle.Text;
                apiMemo.Content = memoContent.Text;
                apiMemo.PatId = entity;
                // The timestamp is formatted to minute precision, such as "2015/06/25 12:55".
                apiMemo.CreateTime = formatTime(DateTime.Now.ToString("yyyyMMddHHmmss"));
                dbPatientMemo dbmemo = apiMemo.ParseTodb();
                App.Database.SavePatientMemo(dbmemo);
                // The memo row is saved before the images, and its Id is read after the save so
                // each image row can be linked to it.
                int memo_id = dbmemo.Id;
                // The full and shrunk lists are read by the same index, so they must be kept the
                // same length and in the same order.
                for (int i = 0; i < viewmodel.list_memo_image.Count; i++)
                {
                    // One apiMemoImage object is reused; each pass overwrites its fields and saves
                    // a new row through ParseTodb.
                    apiMemoImage.MemoId = memo_id;
                    apiMemoImage.MemoImage = viewmodel.list_memo_image[i];
                    apiMemoImage.MemoImageShink = viewmodel.list_memo_imageshink[i];
                    App.Database.SavePatientMemoImage(apiMemoImage.ParseTodb());
                }
                if (saveorupdateevent != null)
                {
                    saveorupdateevent();
                }
                this.Navigation.PopAsync();
            });
            #endregion
            RefreshImageHandler();
            // A single tap recognizer is shared by every thumbnail, so the tapped Image's ClassId
            // decides the action.
            memoImageTap.Tapped += async (sender, e) =>
            {
                var image = (Image)sender;
                string imagePath = image.ClassId;
                // A ClassId of "favor_iocn_2" marks the add tile, which offers the same picture
                // choices as the toolbar command. Any other ClassId is an image path that can be
                // deleted after confirmation.
                if (imagePath.Equals("favor_iocn_2"))
                {
                    if ((8 - viewmodel.list_memo_image.Count) == 0)
                    {
                        Xamarin.Forms.DependencyService.Get<ISystemToast>().DisplayToast("你添加图片已达到最大数8张");
                    }
                    else
                    {
                        var answer = await DisplayActionSheet("附件", null, null, new string[] { "图片", "拍照" });
                        if (answer != null)
                        {
                            switch (answer)
                            {
                                case "图片":
                                    try
                                    {
                                        viewmodel.SelectPicture();
                                    }
                                    catch (Exception) { }
                                    break;
                                case "拍照":
                                    viewmodel.TakePictureMemo();
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    if (await DisplayAlert("提示", "删除该图片", "确定", "取消"))
                    {
                        viewmodel.RemoveImagePath(imagePath);
                    }
                }
            };
        }
        /// <summary>
        /// 重新添加图片到grid
        /// </summary>
        private void RefreshImageHandler()
        {
            gridMemoImage.Children.Clear();
            int length = viewmodel.list_memo_imageshink.Count;   //当个便签图片数
            left = 0;
            top = 0;
            for (int i = 0; i < length; i++)
            {
                var image = new Image { Source = viewmodel.list_memo_imageshink[i], HeightRequest = 80, WidthRequest = 55, ClassId = viewmodel.list_memo_imageshink[i] };
                image.GestureRecognizers.Add(memoImageTap);
                // Thumbnails fill four columns, 0 to 3, and then wrap to the next row. For
                // example, six images land at (0,0), (1,0), (2,0), (3,0), (0,1) and (1,1).
                gridMemoImage.Children.Add(image, left, top);
                if (left < 3)
                {
                    left++;
                }
                else
                {
                    left = 0;
                    top++;
                }
            }

        }
        /// <summary>
        /// 图片添加
        /// </summary>
        private void RefreshHandler()
        {
            RefreshImageHandler();
        }

        /// <summary>
        /// 时间格式转换
        /// 如20150625125515=>2015/06/25 12:55
        /// </summary>
        /// <param name="timestr"></param>
        /// <returns></returns>
        private string formatTime(string timestr)
        {
            // The input must have at least 12 characters after the seconds are dropped. Tracing
            // "20150625125515": dropping the last two characters gives "201506251255", and the
            // inserts at 4, 7, 10 and 13 then give "2015/06/251255", and finally "2015/06/25
            // 12:55".
            timestr = timestr.Substring(0, timestr.Length - 2);
            timestr = timestr.Insert(4, "/");
            timestr = timestr.Insert(7, "/");
            timestr = timestr.Insert(10, " ");
            timestr = timestr.Insert(13, ":");
            return timestr;
        }

    }
}
