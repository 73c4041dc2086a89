/*
 * The 更多 page shows a list of settings entries bound to ToolViewModel. A tap dispatches on the
 * entry's SetContent text to feedback, cache clearing, version update, help, log upload or the
 * about page. Feedback and log upload first require AppGlobal.IsContectedNet and a non-empty
 * AppGlobal.Token. Every tap, handled or not, clears the selection and posts a usage log naming
 * the entry. Failures the view model reports through RefreshDataEvent become error toasts, and
 * AppGlobal.IsExist is set while the page is on screen and cleared when it leaves.
 */
using Akavache;
using Ralnerex.Core;
using Ralnerex.Framework.Model;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Toasts.Forms.Plugin.Abstractions;


namespace PocketDoctor
{
    public partial class ToolPageTemp : ContentPage
    {
        ToolViewModel viewmodel;
        public ToolPageTemp()
        {
            InitializeComponent();
            viewmodel = new ToolViewModel();
            this.BindingContext = viewmodel;
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            this.Title = "更多";
            this.listview2.ItemTemplate = new DataTemplate(typeof(SettingsCellView));
            // Items come from the view model's ContntItems property, resolved against the
            // BindingContext set above.
            this.listview2.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("ContntItems"));

            this.listview2.ItemTapped += async (sender, e) =>
            {
                SettingsEntity menu = e.Item as SettingsEntity;
                // Matching is on the displayed text, so an entry whose SetContent differs from
                // these strings falls to the default case and does nothing.
                switch (menu.SetContent)
                {

                    case "反馈中心":
                        if (!AppGlobal.IsContectedNet)
                        {
                            ShowToast(ToastNotificationType.Warning, "网络未连接,请设置网络");
                            break;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(AppGlobal.Token))
                            {
                                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                                break;
                            }
                            await Navigation.PushAsync(new QuestionFeedBack());
                        }
                        break;
                    case "清除缓存":
                        // Only the Secure cache is invalidated, and the toast appears only when
                        // that cache exists.
                        if (BlobCache.Secure != null)
                        {
                            BlobCache.Secure.InvalidateAll();
                            ShowToast(ToastNotificationType.Info, "缓存清除");
                        }
                        break;
                    case "版本更新":
                        var checkupdateapp = DependencyService.Get<IUpdateVersionApp>();
                        checkupdateapp.UpdateAPPVersion();
                        break;
                    case "帮助手册":
                        await Navigation.PushAsync(new ToolHelp());
                        break;
                    case "发送错误日志":
                        if (!AppGlobal.IsContectedNet)
                        {
                            ShowToast(ToastNotificationType.Warning, "网络未连接,请设置网络");
                            break;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(AppGlobal.Token))
                            {
                                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                                break;
                            }
                            // UploadApplicationLog is async void, so the tap handler goes on to
                            // the usage log while uploads are still running.
                            UploadApplicationLog();
                        }
                        break;
                    case "关于我们":
                        await Navigation.PushAsync(new AboutUs());
                        break;
                    default:
                        break;
                }
                ((ListView)sender).SelectedItem = null;
                //调用埋点2--操作日志
                await viewmodel.applicationService.PostModuleUseLog("更多", menu.SetContent, "", "");
            };


        }
        /// <summary>
        /// 数据获取通知级
        /// </summary>
        private void Viewmodel_RefreshDataEvent()
        {
            // Only these four codes give a toast; any other non-success code is ignored.
            if (viewmodel.resultFlag != (int)ErrorCode.success)
            {
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                {
                    ShowToast(ToastNotificationType.Error, "网络超时");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                {
                    ShowToast(ToastNotificationType.Error, "网络异常");
                }
                else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                {
                    ShowToast(ToastNotificationType.Error, "数据获取异常");
                }
            }
        }

        /// <summary>
        /// Uploads each log file under the same name, att.txt, and deletes it locally only after a
        /// successful upload. The progress bar moves by 100 / count per success and jumps to 100 on
        /// the last file; for example, 3 files give 33, 66 and then 100. The completion toast
        /// appears only when every file succeeded, because a failed upload leaves currentcount
        /// short of count.
        /// </summary>
        private async void UploadApplicationLog()
        {
            string logPath = DependencyService.Get<IUtilFile>().GetLogFilePath();

            List<string> filePaths = DependencyService.Get<IUtilFile>().GetFileList();
            int count = filePaths.Count;
            // With no files this float division gives infinity, but that value is used only in the
            // non-empty branch.
            var percent = 100F / count;
            float percentComplete = 0;
            bool cancelled = false;
            int currentcount = 0;
            if (filePaths.Count == 0)
            {
                this.ShowToast(ToastNotificationType.Info, "暂无日志");
            }
            else
            {
                // Disposing the dialog at the end of the using block closes the progress display
                // after the final toast is requested.
                using (var dlg = UserDialogs.Instance.Progress("上传日志文件"))
                {
                    dlg.SetCancel(() =>
                    {
                        cancelled = true;
                    }, "Cancel");
                    for (int i = 0; i < filePaths.Count; i++)
                    {
                        var stream = DependencyService.Get<IUtilFile>().GetFileStream(logPath + filePaths[i]);
                        bool result = await viewmodel.UploadFile("att.txt", "uploads/mobil-log", stream);
                        if (result)
                        {
                            DependencyService.Get<IUtilFile>().DeleteFile(logPath + filePaths[i]);
                            if (count - currentcount == 1)
                            {
                                currentcount++;
                                dlg.PercentComplete = dlg.PercentComplete + (100 - dlg.PercentComplete);
                            }
                            else
                            {
                                percentComplete = percentComplete + percent;
                                dlg.PercentComplete = (int)(percentComplete);
                                currentcount++;
                            }
                        }
                    }
                    if (currentcount == count)
                    {
                        this.ShowToast(ToastNotificationType.Info, "日志上传完成");
                    }

                }
            }

        }
        /// <summary>
        /// Marks this page as visible; OnDisappearing clears the flag again.
        /// </summary>
        protected override void OnAppearing()
        {
            AppGlobal.IsExist = true;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            AppGlobal.IsExist = false;
            base.OnDisappearing();
        }
        /// <summary>
        /// Title is 操作 plus the lowercase type name, and the toast lasts one second.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type:type, title:"操作 " + type.ToString().ToLower(), description:msg, delay: TimeSpan.FromSeconds(1));
        }
    }
}
