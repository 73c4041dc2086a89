/*
 * Collects an adverse-event report with up to four attached pictures and posts it through an
 * AdverseEventViewModel. Type and department are chosen on pushed pages, whose saveorupdateevent
 * callbacks write the choice back into this page's entries. The patient id can come from a
 * platform scanner, and pictures come from the gallery or the camera. Each picture is tracked in
 * three parallel viewmodel lists (full path, thumbnail path, MemoImageEntity), and
 * RefreshImageHandler redraws the thumbnail grid from the thumbnail list. A successful submit pops
 * the page, and leaving the page asks the viewmodel to delete its uploaded files.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using System.Net.Http;
using Ralnerex.Core;
using Ralnerex.Framework.Model;
using System.Threading.Tasks;
using Media.Plugin;
using Media.Plugin.Abstractions;
using Connectivity.Plugin;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{
    public partial class AdverseEventAdd : ContentPage
    {
        ToolbarItem tool_submit;
        AdverseEventViewModel viewmodel;
        TapGestureRecognizer tagGesture = new TapGestureRecognizer();
        TapGestureRecognizer tagDepartGesture = new TapGestureRecognizer();
        TapGestureRecognizer tagTypeGesture = new TapGestureRecognizer();
        /// <summary>
        /// Attached to every thumbnail built in RefreshImageHandler, so one handler serves all of
        /// them.
        /// </summary>
        TapGestureRecognizer tagImageGesture = new TapGestureRecognizer();
        string _eventType = "";
        /// <summary>
        /// Grid column and row cursors for RefreshImageHandler, reset at the start of every redraw.
        /// </summary>
        int left,top;
        public AdverseEventAdd()
        {
            InitializeComponent();
            Title = "不良事件";
            viewmodel = new AdverseEventViewModel("adverseadd");
            BindingContext = viewmodel;
            // Whenever the viewmodel raises RefreshDataEvent, the thumbnail grid is rebuilt from
            // its current thumbnail list.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;


            tool_submit = new ToolbarItem { Text = "提交" };
            ToolbarItems.Add(tool_submit);
            tool_submit.Command = new Command(async () =>
            {
                // PostAdverseEvent returns an id, and any value of zero or below counts as
                // failure; resultFlag then separates a missing or expired login from other errors.
                int id = await viewmodel.PostAdverseEvent(new Ralnerex.Framework.ApiAdverseEvent { EventType = eventType.Text, ClinicNo = eventClinic.Text, PatientId = eventPatId.Text,
                    Reporter = eventPerson.Text, EventTime = eventTime.Date, Depart = eventDepart.Text, Place = eventAddress.Text, Detail = eventDetail.Text });
                if (id > 0)
                {
                    ShowToast(ToastNotificationType.Success, "提交成功");
                    // The page is popped only after a successful post, so a failed submit keeps
                    // the entered data for another try.
                    await Navigation.PopAsync();
                }
                else
                    ShowToast(ToastNotificationType.Error, viewmodel.resultFlag == (int)ErrorCode.unauthorized ? "用户未登录或授权过期" : "提交失败");
            });
            tagGesture.Tapped += TagGesture_Tapped;
            tagImageGesture.Tapped += TagImageGesture_Tapped;
            tagTypeGesture.Tapped += TagTypeGesture_Tapped;
            tagDepartGesture.Tapped += TagDepartGesture_Tapped;
            // The scan image and the pick-picture image share tagGesture; TagGesture_Tapped tells
            // them apart by comparing the sender.
            scanNum.GestureRecognizers.Add(tagGesture);
            pickPicture.GestureRecognizers.Add(tagGesture);
            selectDepartLayout.GestureRecognizers.Add(tagDepartGesture);
            selectTypeLayout.GestureRecognizers.Add(tagTypeGesture);
        }

        private void TagTypeGesture_Tapped(object sender, EventArgs e)
        {
            // The chosen type comes back later through saveorupdateevent as a parent-child string
            // and is written into eventType.
            AdverseEventType typepage = new AdverseEventType(this._eventType);
            typepage.saveorupdateevent += AdverseTypePage_saveorupdateevent;
            Navigation.PushAsync(typepage);
        }

        private void TagDepartGesture_Tapped(object sender, EventArgs e)
        {
            AdverseEventDepart departpage = new AdverseEventDepart();
            // Subscribed before the push so that the department tapped on the next page lands in
            // eventDepart.
            departpage.saveorupdateevent += AdverseDeaprtPage_saveorupdateevent;
            Navigation.PushAsync(departpage);
        }

        private async void TagImageGesture_Tapped(object sender, EventArgs e)
        {
            Image imgs = sender as Image;
            // ClassId holds the thumbnail path that RefreshImageHandler stored on the image, and
            // that path is what RemoveImagePath receives.
            string imagePath = imgs.ClassId;
            bool answer = await DisplayAlert("提示", "删除该图片", "确定", "取消");
            if(answer == true)
            {
                viewmodel.RemoveImagePath(imagePath);
            }

        }

        private async void TagGesture_Tapped(object sender, EventArgs e)
        {
            // IsLockAllow is cleared before the scanner or picker takes over the screen;
            // OnAppearing and OnDisappearing set it back to true.
            AppGlobal.IsLockAllow = false;
            Image imgs = sender as Image;

            if(sender == scanNum)
            {
                try
                {
                    // Scanner failures are swallowed, and the patient id is overwritten only when
                    // the scan returns a non-empty string.
                    IScanner iscanner = DependencyService.Get<IScanner>();
                    string xm = await iscanner.Scan();

                    if (xm != null && !string.IsNullOrEmpty(xm))
                    {
                        eventPatId.Text = xm.ToString();
                    }
                }
                catch (Exception)
                {

                }
            }
            else if(sender == pickPicture)
            {
                AppGlobal.IsLockAllow = false;
                // The limit counts full-size entries: with four pictures attached, a fifth tap
                // only shows the limit toast.
                if (viewmodel.list_memo_image.Count >= 4)
                {
                    ShowToast(ToastNotificationType.Info, "你添加图片已达到最大数4张");
                }
                else
                {
                    // The action sheet has no cancel or destructive button; a null result skips
                    // both options.
                    string action = await DisplayActionSheet("附件", null, null, "图片", "拍照");
                    if (action != null)
                    {
                        switch (action.ToString())
                        {
                            case "图片":
                                await _SelectPicture();
                                break;
                            case "拍照":
                                // The camera option runs through the viewmodel, while gallery
                                // picks are handled on this page by _SelectPicture.
                                await viewmodel.TakePictureMemo();
                                break;
                        }

                    }
                }
                
            }
        }

        private void AdverseDeaprtPage_saveorupdateevent(string depart)
        {
            eventDepart.Text = depart;
        }

        private void AdverseTypePage_saveorupdateevent(string type)
        {
            eventType.Text = type;
        }

        private void Viewmodel_RefreshDataEvent()
        {
            RefreshImageHandler();
        }

        void RefreshImageHandler()
        {
            // Rebuilds from scratch: all thumbnails are removed, then re-added from
            // list_memo_imageshink.
            eventImagesGrid.Children.Clear();
            var size = viewmodel.list_memo_imageshink.Count;
            left = 0; top = 0;
            for (int i = 0; i < size; i++)
            {
                Image img = new Image { Source = viewmodel.list_memo_imageshink[i] };
                img.HeightRequest = 80;
                img.WidthRequest = 55;
                img.ClassId = viewmodel.list_memo_imageshink[i];
                img.GestureRecognizers.Add(tagImageGesture);
                eventImagesGrid.Children.Add(img, left, top);

                // Four columns per row: thumbnails 0 to 3 fill row 0 at columns 0 to 3, the fifth
                // wraps to column 0 of row 1, and so on.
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

        async Task _SelectPicture()
        {

            try
            {
                // Both checks must pass; otherwise an info toast is shown and nothing is added.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
                {
                    ShowToast(ToastNotificationType.Info, "状态不可用");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync();
                // A null file means the picker returned no photo, for example when the user backs
                // out.
                if (file == null)
                {
                    return;
                }
                // The resize result is read at index 0 for the full-size list and at index 1 for
                // the thumbnail list and a new MemoImageEntity, so the three lists grow together.
                string path = DependencyService.Get<IUtilFile>().RenameFileName(file.Path);
                viewmodel.list_Image = DependencyService.Get<IUtilPicture>().ResizeBitmap(path);
                viewmodel.list_memo_image.Add(viewmodel.list_Image[0]);
                viewmodel.list_memo_imageshink.Add(viewmodel.list_Image[1]);
                viewmodel.patient_inmemo_image.Add(new MemoImageEntity(viewmodel.list_Image[1]));
                viewmodel.ImageStatus = true;
                // The grid is redrawn directly here instead of waiting for RefreshDataEvent.
                RefreshImageHandler();


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Follows the same pipeline as _SelectPicture, except that a capture whose full-size path
        /// already appears in list_memo_image is rejected with a toast instead of being added.
        /// </summary>
        async Task _TakePhoto()
        {
            try
            {
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions());

                if (file == null)
                {
                    return;
                }
                string path = DependencyService.Get<IUtilFile>().RenameFileName(file.Path);
                viewmodel.list_Image = DependencyService.Get<IUtilPicture>().ResizeBitmap(path);
                viewmodel.IsImageSelected = false;
                // A linear scan of the full-size paths; IsImageSelected ends true only on an exact
                // string match.
                foreach (string s in viewmodel.list_memo_image)
                {
                    if (s.Equals((viewmodel.list_Image)[0]))
                    {
                        viewmodel.IsImageSelected = true;
                        break;
                    }
                    else
                    {
                        viewmodel.IsImageSelected = false;
                    }
                }
                if (viewmodel.IsImageSelected)
                {
                    DependencyService.Get<ISystemToast>().DisplayToast("图片已选");
                }
                else
                {
                    viewmodel.list_memo_image.Add(viewmodel.list_Image[0]);
                    viewmodel.list_memo_imageshink.Add(viewmodel.list_Image[1]);
                    viewmodel.patient_inmemo_image.Add(new MemoImageEntity(viewmodel.list_Image[1]));
                    viewmodel.ImageStatus = true;
                    RefreshImageHandler();
                }


            }
            catch (Exception)
            {

            }
        }

        protected override void OnAppearing()
        {
            // Restores the flag that TagGesture_Tapped clears, once this page is back on screen.
            AppGlobal.IsLockAllow = true;
        }

        protected override void OnDisappearing()
        {
            // A page pushed over this one (type, department) comes back to it: the pictures go only when it is left.
            if (Navigation.NavigationStack.LastOrDefault() == this || !Navigation.NavigationStack.Contains(this))
                viewmodel.DeleteAllUploadedFile();
            // Set on every disappearance, whether or not the pictures were deleted.
            AppGlobal.IsLockAllow = true;
            base.OnDisappearing();
        }

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // The title is the lowercase name of the notification type after a fixed prefix, so
            // Success ends in "success"; the toast lasts one second, and async void callers do not
            // wait for it.
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }
    }
}
