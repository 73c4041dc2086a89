/*
 * Edits the nr text and image attachments of an existing record, whose zt is shown but disabled.
 * Attachments are held in two viewmodel lists seeded from the entity's Affiches with
 * AppGlobal.Host prefixed: list_memo_image builds the saved attachments, and list_memo_imageshink
 * supplies what the grid shows. Tapping the image whose ClassId is "bq_tianjiatupian_icon" offers
 * gallery or camera, up to 8 images, and tapping any other image offers to remove it. The
 * viewmodel's RefreshDataEvent redraws the grid. Saving copies the record into an ApiEmployTrain,
 * sends it with UpdateEmployTrain, uploads files when attachments exist, raises saveorupdateevent
 * and pops the page.
 */
using Acr.UserDialogs;
using Ralnerex.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 员工直通车—编辑
    /// </summary>
    public partial class EmployTrainEdit : BaseLoginPage
    {
        /// <summary>
        /// Carries an image list back to the opener, and EmployTrainDetail rebuilds its thumbnails
        /// from it.
        /// </summary>
        public delegate void saveorupdatedelegate(List<string> listStr);
        public event saveorupdatedelegate saveorupdateevent;

        EmployTrainEntity TagEntity;
        EmployTrainViewModel viewmodel;

        ToolbarItem tool_Save;
        TapGestureRecognizer memoImageTap = new TapGestureRecognizer();
        /// <summary>
        /// Set while a save runs so repeated taps on the save button do nothing; it is reset once
        /// an attempt finishes, whether it succeeded, failed or was refused for empty content.
        /// </summary>
        bool IsSaved = false;

        int left;
        int top;

        public EmployTrainEdit()
        {
            InitializeComponent();
        }

        public EmployTrainEdit(EmployTrainEntity entity)
            : this()
        {
            this.Title = "员工直通车编辑";

            TagEntity = entity;
            viewmodel = new EmployTrainViewModel("employtrainedit");
            this.BindingContext = viewmodel;

            // The handler redraws the grid from list_memo_imageshink whenever the viewmodel raises
            // this event.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            this.tool_Save = new ToolbarItem { Text = "保存" };
            this.ToolbarItems.Add(this.tool_Save);

            // The title is shown for reference only; its value is copied from the entity on save,
            // not read from this control.
            this.labTitle.IsEnabled = false;

            tool_Save.Command = new Xamarin.Forms.Command(async (c) =>
            {
                if (!IsSaved)
                {
                    IsSaved = true;
                    // Content that is empty or only whitespace is refused with a toast, and
                    // nothing is sent.
                    if (string.IsNullOrEmpty(this.labContent.Text.ToString().Trim()))
                    {
                        ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "内容不能为空");
                    }
                    else
                    {
                        using (UserDialogs.Instance.Loading("保存中"))
                        {
                            // Every field except nr is copied unchanged from the loaded entity;
                            // only the trimmed content and the attachment list come from this
                            // page.
                            ApiEmployTrain _entity = new ApiEmployTrain();

                            _entity.Affiches = new List<ApiAfficheAttach>();


                            _entity.Id = TagEntity.Id;
                            _entity.zt = TagEntity.zt;
                            _entity.lx = TagEntity.lx;
                            _entity.lxmc = TagEntity.lxmc;
                            _entity.nr = this.labContent.Text.ToString().Trim();
                            _entity.cjsj = TagEntity.cjsj;
                            _entity.tjr = TagEntity.tjr;
                            _entity.tjid = TagEntity.tjid;
                            _entity.hfbz = TagEntity.hfbz;
                            _entity.shbz = TagEntity.shbz;
                            _entity.shr = TagEntity.shr;
                            _entity.shsj = TagEntity.shsj;
                            _entity.hfnr = TagEntity.hfnr;
                            _entity.hfr = TagEntity.hfr;
                            _entity.hfsj = TagEntity.hfsj;



                            for (int i = 0; i < viewmodel.list_memo_image.Count; i++)
                            {
                                ApiAfficheAttach attach = new ApiAfficheAttach();
                                // An entry containing "http" is an existing server file. Removing
                                // AppGlobal.Host leaves the relative Address stored on the record,
                                // and its Name is looked up among the entity's current Affiches by
                                // that Address, staying unset if none matches.
                                if (viewmodel.list_memo_image[i].Contains("http"))
                                {
                                    attach.Address = viewmodel.list_memo_image[i].Replace(AppGlobal.Host, "");
                                    attach.PersonId = AppGlobal.CurrentUserNo;

                                    foreach (var item in TagEntity.Affiches)
                                    {
                                        if (item.Address.Equals(viewmodel.list_memo_image[i].Replace(AppGlobal.Host, "")))
                                        {
                                            attach.Name = item.Name;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other entry is a local file added on this page; it gets
                                    // a Name taken from its path and no Address.
                                    attach.PersonId = AppGlobal.CurrentUserNo;
                                    attach.Name = viewmodel.GetFileNameFromPath(viewmodel.list_memo_image[i]);
                                }
                                _entity.Affiches.Add(attach);
                            }

                            // The caller's entity, which the detail page shares, receives the new
                            // nr and attachment list before the server call is made.
                            entity.nr = _entity.nr;
                            entity.Affiches = _entity.Affiches;

                            //如果没有附件，直接更新
                            if (_entity.Affiches.Count == 0)
                            {
                                // With no attachments only the record update is sent, and any
                                // result other than -1 counts as success. The opener is then
                                // notified with list_memo_imageshink and the page is popped before
                                // the toast shows.
                                int result = await viewmodel.UpdateEmployTrain(_entity);
                                if (result != -1)
                                {
                                    if (saveorupdateevent != null)
                                        saveorupdateevent(viewmodel.list_memo_imageshink);
                                    await Navigation.PopAsync();

                                    ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "保存成功");
                                }
                                else
                                    ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "保存失败");

                                IsSaved = false;


                            }
                            else
                            {
                                // With attachments the record is updated first, and files are
                                // uploaded only after that succeeds. The page closes and the
                                // opener gets list_memo_image only when the upload also succeeds.
                                int result = await viewmodel.UpdateEmployTrain(_entity);
                                if (result != -1)
                                {
                                    //上传图片
                                    if (viewmodel.list_memo_image.Count != 0)
                                    {
                                        bool uploaded = await viewmodel.UploadFile();
                                        if (uploaded)
                                        {
                                            ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "保存成功");
                                            TagEntity.Affiches = _entity.Affiches;
                                            if (saveorupdateevent != null)
                                                saveorupdateevent(viewmodel.list_memo_image);

                                            await Navigation.PopAsync();
                                        }
                                        else
                                            ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "保存失败");

                                    }
                                }
                                else if (result == -1)
                                {
                                    ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "保存失败");
                                }

                                IsSaved = false;
                            }
                        }
                    }

                    IsSaved = false;
                }

                // Logged on every tap of the save button, including taps ignored while a save is
                // running.
                await viewmodel.applicationService.PostModuleUseLog("员工直通车－编辑", "保存", "", "");
            });

            labTitle.Text = entity.zt;
            labContent.Text = entity.nr;

            memoImageTap.Tapped += MemoImageTap_Tapped;

            //附件
            InitAffiches();
        }

        void Viewmodel_RefreshDataEvent()
        {
            RefreshImageHandler();
        }

        private async void MemoImageTap_Tapped(object sender, EventArgs e)
        {
            Image image = (Image)sender;

            string imagePath = image.ClassId;

            // This ClassId marks the add-image tile; every other image is treated as an
            // attachment.
            if (imagePath.Equals("bq_tianjiatupian_icon"))
            {
                // Cleared before the gallery or camera opens, and set back to true in OnAppearing
                // and OnDisappearing.
                AppGlobal.IsLockAllow = false;

                // The limit of 8 counts server images and newly added ones together, since both
                // are in list_memo_image.
                if (viewmodel.list_memo_image.Count >= 8)
                {
                    ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "你添加图片已达到最大数8张");
                }
                else
                {
                    // Cancel and destruction buttons are null, so action is null when the sheet is
                    // dismissed and nothing is done or logged.
                    string action = await base.DisplayActionSheet("附件", null, null, "图片", "拍照");
                    if (action != null)
                    {
                        switch (action)
                        {
                            case "图片":
                                await viewmodel.SelectPicture();
                                break;
                            case "拍照":
                                await viewmodel.TakePictureMemo();
                                break;
                        }

                        await viewmodel.applicationService.PostModuleUseLog("员工直通车－编辑", "选择图片", action, "");
                    }
                }
            }
            else
            {

                string msgTips = "";

                // Server images get the warning that removal cannot be undone, and local ones a
                // plain confirmation.
                if (imagePath.Contains("http"))
                {
                    msgTips = "删除该图片，不可恢复";
                }
                else
                {
                    msgTips = "删除该图片";
                }

                if (
                 await DisplayAlert("提示", msgTips, "确定", "取消")
                )
                {
                    // The viewmodel removes the path, and this page does not change the grid here.
                    viewmodel.RemoveImagePath(imagePath);
                }
            }
        }

        /// <summary>
        /// Appends each server address to both lists rather than replacing them. It is called once
        /// from the constructor, and then lays images out four per row, so the fifth goes to column
        /// 0 of row 1.
        /// </summary>
        void InitAffiches()
        {
            gridMemoImage.Children.Clear();

            for (int i = 0; i < TagEntity.Affiches.Count; i++)
            {
                viewmodel.list_memo_image.Add(AppGlobal.Host + TagEntity.Affiches[i].Address);
                viewmodel.list_memo_imageshink.Add(AppGlobal.Host + TagEntity.Affiches[i].Address);
            }

            left = 0;
            top = 0;

            int count = viewmodel.list_memo_imageshink.Count;

            for (int i = 0; i < count; i++)
            {

                Image attach_image = new Image
                {
                    Source = viewmodel.list_memo_imageshink[i],
                    HeightRequest = 80,
                    WidthRequest = 55,
                    ClassId = viewmodel.list_memo_imageshink[i],
                    GestureRecognizers = { memoImageTap },
                };

                gridMemoImage.Children.Add(attach_image, left, top);

                if (left < 3)
                    left++;
                else
                {
                    left = 0;
                    top++;
                }
            }
        }


        /// <summary>
        /// Redraws the grid from list_memo_imageshink alone, without seeding again from the entity,
        /// using the same four-column layout.
        /// </summary>
        void RefreshImageHandler()
        {
            gridMemoImage.Children.Clear();

            int count = viewmodel.list_memo_imageshink.Count;

            left = 0;
            top = 0;

            for (int i = 0; i < count; i++)
            {

                Image attach_image = new Image
                {
                    Source = viewmodel.list_memo_imageshink[i],
                    HeightRequest = 80,
                    WidthRequest = 55,
                    ClassId = viewmodel.list_memo_imageshink[i],
                    GestureRecognizers = { memoImageTap },
                };

                gridMemoImage.Children.Add(attach_image, left, top);

                if (left < 3)
                    left++;
                else
                {
                    left = 0;
                    top++;
                }
            }
        }


        protected override void OnAppearing()
        {
            AppGlobal.IsLockAllow = true;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            AppGlobal.IsLockAllow = true;
            base.OnDisappearing();
        }

        /// <summary>
        /// async void, so callers do not wait. The title joins "操作 " with the lowercased type name,
        /// for example Info gives "操作 info", and the toast lasts one second.
        /// </summary>
        async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }

    }
}
