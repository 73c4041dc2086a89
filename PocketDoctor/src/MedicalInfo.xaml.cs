/*
 * Shows a paged, pull-to-refresh list of medical news items from a MedicalInfoViewModel, and opens
 * a detail page when one is tapped. The view model raises RefreshDataEvent, and RefreshHandler
 * answers it by assigning the loaded list to the list view or by toasting an error chosen by the
 * result code. An unauthorized result also pushes the login page. Scrolling to the last item calls
 * LoadItems, which sets the isLoading flag so that no second page request starts while one is
 * still awaited.
 */
using Ralnerex.Core;
using Ralnerex.Framework.Model;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Toasts.Forms.Plugin;
using Toasts.Forms.Plugin.Abstractions;
	
namespace PocketDoctor
{	
	public partial class MedicalInfo : ContentPage
	{	
        private MedicalInfoViewModel viewmodel;
        private ExListView list_info;

        public MedicalInfo ()
		{
			InitializeComponent ();
            this.Title = "医学资讯";
            viewmodel = new MedicalInfoViewModel("medical");
            viewmodel.RefreshDataEvent += RefreshHandler;
            list_info = new ExListView { HasUnevenRows = true };
            list_info.BackgroundColor = Color.White;
            list_info.ItemTemplate = new DataTemplate(typeof(MedicalInfoCellView));
            list_info.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "listmedicalinfo");
            layout_content.Children.Add(list_info);
            list_info.ItemTapped += async (sender, e)=>
            {
                // Clearing SelectedItem after navigation removes the row highlight and lets the
                // same row be tapped again.
                MedicalInfoEntityy entity = e.Item as MedicalInfoEntityy;
                if(entity != null)
                {
                    await Navigation.PushAsync(new MedicalInfoDetail(entity));
                }
                ((ListView)sender).SelectedItem = null;
            };
            list_info.IsPullToRefreshEnabled = true;
            list_info.Refreshing += (sender, e) => 
            {
                // IsRefreshing is cleared as soon as RefreshCurrent returns, so the
                // pull-to-refresh spinner stops at that point.
                viewmodel.RefreshCurrent();
                ((ListView)sender).IsRefreshing = false;
            };
            list_info.ItemAppearing += (sender, e) =>
            {
                // The empty-list check matters because the next line reads the element at Count -
                // 1, which does not exist when Count is 0.
                if (isLoading || viewmodel.listmedicalinfo.Count == 0)
                    return;
                // A new page is requested only when the appearing row has the same Id as the last
                // loaded item.
                if ((e.Item as MedicalInfoEntityy).Id == viewmodel.listmedicalinfo[viewmodel.listmedicalinfo.Count - 1].Id)
                {
                    LoadItems();
                }
            };

        }
        /// <summary>
        /// Set and cleared only by LoadItems. While it is true, ItemAppearing does not start
        /// another page load.
        /// </summary>
        bool isLoading = false;

        /// <summary>
        /// The flag is set before the await and cleared after it. The title shows the loading text
        /// for as long as LoadNextPage runs.
        /// </summary>
        async Task LoadItems()
        {
            isLoading = true;
            this.Title = "加载中";
            await viewmodel.LoadNextPage();
            this.Title = "医学资讯";
            isLoading = false;
        }

        private void RefreshHandler()
        {
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                if (viewmodel.listmedicalinfo.Count != 0)
                {
                    // Sets the height to 80 per row. For example, 12 items give a HeightRequest of
                    // 960.
                    list_info.HeightRequest = viewmodel.listmedicalinfo.Count * 80;
                    list_info.ItemsSource = viewmodel.listmedicalinfo;
                }
                else
                {
                    // An empty successful result keeps whatever ItemsSource the list already had.
                    return;
                }
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Error, "用户未登录或授权过期");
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
            // The toast title is "操作 " followed by the lower-cased type name. For example, Error
            // gives "操作 error". The toast is shown for one second.
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, System.TimeSpan.FromSeconds(1));
        }
	}
}
