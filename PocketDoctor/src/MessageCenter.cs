/*
 * Lists in-hospital notices from a MessageCenterViewModel, always asking for notice type 1. The
 * constructor binds the list to the view model's affiche_entity and starts the first load; each
 * load ends in RefreshDataEvent, which rebinds the list on success or shows a toast for the
 * failure code. Pull-to-refresh reloads the current data, and reaching the last row loads the next
 * page. Tapping a notice marks it read in the local database, recolours it, opens its detail page,
 * then logs the module use.
 */
using System;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 院内通知列表
    /// </summary>
    public class MessageCenter : ContentPage
    {
        /// <summary>
        /// 通知类别（院内通知）
        /// </summary>
        const int AfficheType = 1;

        /// <summary>
        /// Created before the list so its affiche_entity can serve as the initial ItemsSource.
        /// </summary>
        MessageCenterViewModel viewmodel;
        ListView listview_notice;
        /// <summary>
        /// Set while a next-page load is awaited, so rows appearing meanwhile do not start a second
        /// load.
        /// </summary>
        bool isLoading = false;

        public MessageCenter()
        {
            this.Title = "院内通知";
            viewmodel = new MessageCenterViewModel();
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;

            var template = new DataTemplate(typeof(TextCell));
            template.SetBinding(TextCell.TextProperty, "Title");
            template.SetBinding(TextCell.TextColorProperty, "color");
            template.SetBinding(TextCell.DetailProperty, "CreateTimee");

            listview_notice = new ListView
            {
                ItemTemplate = template,
                ItemsSource = viewmodel.affiche_entity,
                IsPullToRefreshEnabled = true,
                BackgroundColor = Color.White,
            };
            listview_notice.ItemTapped += async (sender, e) =>
            {
                listview_notice.SelectedItem = null;
                // Items that are not AfficheEntity are ignored.
                var tap = e.Item as AfficheEntity;
                if (tap == null)
                    return;
                //标记已读
                App.Database.SaveAfficeStatus(new dbAfficheStatus { CreateTime = tap.CreateTime.Value.ToString("F") });
                // Changes the bound TextColor so the row looks read straight away, before any
                // reload.
                tap.color = Color.FromHex("3F48CC");
                await Navigation.PushAsync(new MessageDetail("通知详情", tap));
                // The use log is posted only after PushAsync returns.
                await viewmodel.applicationService.PostModuleUseLog("院内通知", tap.Title, tap.SType, "");
            };
            listview_notice.Refreshing += (sender, e) =>
            {
                viewmodel.RefreshCurrent(AfficheType);
                // The spinner is cleared as soon as RefreshCurrent returns.
                listview_notice.IsRefreshing = false;
            };
            listview_notice.ItemAppearing += async (sender, e) =>
            {
                // Loads nothing while a load is running, when the view model reports no more
                // pages, or when the list is empty.
                if (isLoading || !viewmodel.NeedLoadMore || viewmodel.affiche_entity.Count == 0)
                    return;
                // Compares by reference with the last item; with 20 rows, only row 19 appearing
                // triggers the next page.
                if (e.Item == viewmodel.affiche_entity[viewmodel.affiche_entity.Count - 1])
                {
                    isLoading = true;
                    await viewmodel.LoadNextPage(AfficheType);
                    isLoading = false;
                }
            };
            this.Content = listview_notice;

            viewmodel.GetAfficeSystem(AfficheType);
        }

        private void Viewmodel_RefreshDataEvent()
        {
            // Flags not listed below produce no feedback at all.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                listview_notice.ItemsSource = viewmodel.affiche_entity;
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
                // The login page is pushed without awaiting.
                Navigation.PushAsync(new LoginPage());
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

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // The toast title is "操作 " plus the lower-cased type name, such as "操作 error", shown
            // for one second; as async void, its failures do not reach the caller.
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }
    }
}
