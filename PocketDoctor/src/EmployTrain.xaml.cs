/*
 * Shows a pageable list of entries held in EmployTrainViewModel.list_employtrain, which is bound
 * as the ListView source. The toolbar item opens EmployTrainAdd and tapping a row opens
 * EmployTrainDetail; both pages' save events reload the first page of 20. Pull-to-refresh calls
 * RefreshListView, and the appearance of the last row loads the next page, with the isLoading flag
 * blocking overlapping loads. The view model reports each fetch through RefreshDataEvent, whose
 * handler reads resultFlag to rebind the list or show an error toast. Uploaded files are deleted
 * each time the page appears or disappears.
 */
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System;
using System.Threading.Tasks;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class EmployTrain : BaseLoginPage
	{
        /// <summary>
        /// Shared by every handler on this page; its list_employtrain collection is the ItemsSource
        /// and its resultFlag drives the error handling.
        /// </summary>
        EmployTrainViewModel viewmodel;
        ToolbarItem tool_Add;
        /// <summary>
        /// True only while LoadItems is awaiting the next page, so ItemAppearing does not start a
        /// second load for the same last row.
        /// </summary>
        bool isLoading = false;
        public EmployTrain()
		{
			InitializeComponent();
            this.Title = "员工直通车";

            tool_Add=new ToolbarItem { Text = "新建" };
            this.ToolbarItems.Add(tool_Add);

            viewmodel=new EmployTrainViewModel("employtrain");
            this.BindingContext = viewmodel;
            // The handler is subscribed before the first fetch, so it is in place for any refresh
            // that fetch raises.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            // Requests page index 0 with a page size of 20; both save handlers below repeat this
            // same call.
            viewmodel.GetEmployTrain(0, 20);

            //新增员工直通车
            tool_Add.Command = new Command(async () =>
            {
                EmployTrainAdd page = new EmployTrainAdd();
                // Subscribing lets a save on the add page reload the list from page 0.
                page.saveorupdateevent += EmployTrainAdd_saveorupdateevent;
                await this.Navigation.PushAsync(page);

                await viewmodel.applicationService.PostModuleUseLog("员工直通车", "新建", "", "");
            });

            listEmploy.ItemTemplate = new DataTemplate(typeof(EmployTrainCellView));
            listEmploy.ItemsSource = viewmodel.list_employtrain;
            listEmploy.ItemTapped += this.ListEmploy_ItemTapped;

            listEmploy.IsPullToRefreshEnabled = true;
            listEmploy.Refreshing += (sender, e) =>  {
                viewmodel.RefreshListView();
                // On iOS, after a refresh the list jumps to the first entry without animation; the
                // count check keeps the index [0] from throwing on an empty list.
                if (Device.OS == TargetPlatform.iOS)
                {
                    if (viewmodel.list_employtrain != null && viewmodel.list_employtrain.Count > 0)
                    {
                        listEmploy.ScrollTo(viewmodel.list_employtrain[0], ScrollToPosition.MakeVisible, false);
                    }
                }
                // Stops the pull-to-refresh spinner; RefreshListView is not awaited here, so this
                // runs straight after the call.
                listEmploy.IsRefreshing = false;
            };

            listEmploy.ItemAppearing+= (sender, e) => {
                if (isLoading)
                    return;

                if (viewmodel.list_employtrain.Count == 0)
                    return;
                

                // The tapped row is matched by Id against the last loaded entry; with 20 entries
                // loaded, only the row whose Id equals list_employtrain[19].Id triggers LoadItems.
                var item = e.Item as EmployTrainEntity;
                // hit bottom!

                if (item.Id == viewmodel.list_employtrain[viewmodel.list_employtrain.Count - 1].Id)
                {
                   
                   LoadItems();
                   

                } 
            };

        }

        private void EmployTrainAdd_saveorupdateevent()
        {
            viewmodel.GetEmployTrain(0, 20);
        }

        private async Task  LoadItems()
        {
            // The flag is set before the await and cleared after it, so the ItemAppearing guard
            // holds for the whole fetch.
            isLoading = true;
           await viewmodel.LoasNextPage();
            
            isLoading = false;
        }

        /// <summary>
        /// 单击列表项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ListEmploy_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            EmployTrainEntity entity = e.Item as EmployTrainEntity;

            EmployTrainDetail page = new EmployTrainDetail(entity);
            page.saveorupdateevent += EmployTrainDetail_saveorupdateevent;
            await this.Navigation.PushAsync(page);
           // Clears the selection so the row is not still highlighted when the user comes back to
           // the list.
           listEmploy.SelectedItem = null;

            // The entry's zt value is recorded as the action in the module-use log.
            await viewmodel.applicationService.PostModuleUseLog("员工直通车", entity.zt, "", "");
        }

        private void EmployTrainDetail_saveorupdateevent()
        {
            viewmodel.GetEmployTrain(0, 20);
        }

        private void Viewmodel_RefreshDataEvent()
        {
            
            // On success the ItemsSource is reassigned to the current list whether it is empty or
            // not; every other handled code shows a toast for 0.5.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (viewmodel.list_employtrain.Count == 0)
                {
                    listEmploy.ItemsSource = viewmodel.list_employtrain;
                }
                else {
                    listEmploy.ItemsSource = viewmodel.list_employtrain;
                }

            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期", 0.5);
                // On unauthorized, the toast is shown first and then the login page is pushed.
                this.Navigation.PushAsync(new LoginPage());
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(ToastNotificationType.Error, "网络超时", 0.5);
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
            {
                ShowToast(ToastNotificationType.Error, "网络异常", 0.5);
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(ToastNotificationType.Error, "数据获取异常", 0.5);
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // DeleteAllUploadedFile runs after base on appearing and before base on disappearing,
            // so it runs on both entering and leaving the page.
            viewmodel.DeleteAllUploadedFile();
        }


        protected override void OnDisappearing()
        {
            viewmodel.DeleteAllUploadedFile();
            base.OnDisappearing();
        }

    }
}
