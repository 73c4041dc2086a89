/*
 * Shows the user's menu modules as a four-column grid of tiles, each of which can be toggled to
 * mark its module for display. The page subscribes to the view model's refresh event. On success
 * it builds tiles from the menu in App.Database and ticks those named in the view model's display
 * list. On an error code it shows a toast, and when unauthorized it also pushes the login page. A
 * tap saves or removes a display record in the local database, re-sorts and saves the module
 * setting through the view model, then posts a usage log.
 */
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace PocketDoctor
{
    public partial class SetModule : ContentPage
    {
        SettingModuleViewModel viewmodel;
        /// <summary>
        /// Filled by InitModule; these fields are never cleared, so a second successful refresh
        /// appends the whole menu again and adds a second set of tiles.
        /// </summary>
        List<string> imageSource = new List<string>();
        List<string> imageContent = new List<string>();
        List<DashSquare> listSquare = new List<DashSquare>();
        /// <summary>
        /// Tile grid, given four equal star rows and columns in the constructor and made the page
        /// content by InitGridView.
        /// </summary>
        Grid dashboard = new Grid
        {
            Padding = new Thickness(10, 0, 10, 0),
            ColumnSpacing = 0,
            RowSpacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand
        };
        public SetModule()
        {
          
            InitializeComponent();

            viewmodel = new SettingModuleViewModel();
            this.BindingContext = viewmodel;
            // Subscribed here so the view model's refresh reaches RefreshHandler.
            viewmodel.RefreshDataEvent += RefreshHandler;
            for (int i = 0; i < 4; i++)
            {
                dashboard.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            for (int i = 0; i < 4; i++)
            {
                dashboard.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }
        private void RefreshHandler()
        {
            // Only success builds the grid; each error code maps to a warning toast. A value
            // matching none of these codes does nothing.
            if (viewmodel.resultFlag == (int)ErrorCode.success)
            {
                InitModule();
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
            {
                ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
                Navigation.PushAsync(new LoginPage());
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
            {
                ShowToast(ToastNotificationType.Warning, "网络超时");
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
            {
                ShowToast(ToastNotificationType.Warning, "网络异常");
            }
            else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
            {
                ShowToast(ToastNotificationType.Warning, "数据获取异常");
            }
        }
        /// <summary>
        /// Places one tile per user menu entry, filling rows left to right: six entries land at
        /// columns 0 to 3 of row 0 and columns 0 to 1 of row 1. A tile is ticked when any
        /// list_display entry has the same ModuleName; a null display list leaves every tile
        /// unticked.
        /// </summary>
        private void InitModule()
        {
            List<dbUserMenu> userMenu = App.Database.GetUserMenu();
            List<dbModuleDisplay> displayMenu = viewmodel.list_display;
            int row = 0;
            int col = 0;
            foreach (dbUserMenu user in userMenu)
            {
                imageContent.Add(user.Name);
                // The part after the first '|' is the tile image, so an Icon without '|' throws
                // IndexOutOfRangeException.
                string[] path = user.Icon.Split('|');
                imageSource.Add(path[1]);
                if (displayMenu != null)
                {
                    if (displayMenu.Where(c => c.ModuleName == user.Name).Count() > 0)
                    {
                        listSquare.Add(new DashSquare(path[1], "", "sy_gou_icon.png", user.Name, col, row, null));
                    }
                    else
                    {
                        listSquare.Add(new DashSquare(path[1], "", "", user.Name, col, row, null));
                    }
                }
                else
                {
                    listSquare.Add(new DashSquare(path[1], "", "", user.Name, col, row, null));
                }

                // col wraps after 4 to match the four columns; a 17th entry reaches row 4, past
                // the four rows the constructor defines.
                col++;
                if (col == 4)
                {
                    col = 0;
                    row++;
                }
            }
            InitGridView(listSquare);
        }
        /// <summary>
        /// Wraps each square in a DashWidgetView at its column and row, attaches the toggle
        /// handler, and then makes the grid the page content.
        /// </summary>
        private void InitGridView(List<DashSquare> listSquare)
        {
            for (int i = 0; i < listSquare.Count; i++)
            {
                DashWidgetView widget = new DashWidgetView(listSquare[i]);
                // ImageSourceTiny holds the tile's ticked state, with empty meaning unticked. The
                // handler flips it together with the visible icon and adds or removes a
                // dbModuleDisplay matched by module name.
                widget.Tapped += async (object sender, DashSquare e) =>
                {
                    var widgetView = (DashWidgetView)sender;
                    if (string.IsNullOrEmpty(widgetView.ImageSourceTiny))
                    {
                        widgetView.ImageSourceTiny = "sy_gou_icon.png";
                        widgetView.imageTiny.Source = new FileImageSource
                        {
                            File = "sy_gou_icon.png"
                        };
                        dbModuleDisplay model = new dbModuleDisplay();
                        model.AddTime = DateTime.Now;
                        model.ModuleName = widgetView.Contents;
                        App.Database.SaveModDisplay(model);
                    }
                    else
                    {
                        widgetView.ImageSourceTiny = "";
                        widgetView.imageTiny.Source = new FileImageSource
                        {
                            File = ""
                        };
                        dbModuleDisplay model = new dbModuleDisplay();
                        model.AddTime = DateTime.Now;
                        model.ModuleName = widgetView.Contents;
                        App.Database.RemoveModDisplay(model);
                    }

                    // Runs after the database change so the sort reads the just-toggled display
                    // list.
                    viewmodel.SortModule(App.Database.GetUserMenu(), App.Database.GetModDisplays());
                    viewmodel.SaveModelSetting();
                    await viewmodel.applicationService.PostModuleUseLog("模块设置", widgetView.Contents, "点击", "");
                };
                dashboard.Children.Add(widget, listSquare[i].Column, listSquare[i].Row);
            }
            this.Content = dashboard;
        }
        /// <summary>
        /// Same toggle as the Tapped handler, but it keeps the ticked state in imageTiny.ClassId
        /// instead of ImageSourceTiny.
        /// </summary>
        private async void OnSquareTapped(object parameter)
        {
            var widgetView = (DashWidgetView)parameter;
            if (string.IsNullOrEmpty(widgetView.imageTiny.ClassId))
            {
                widgetView.imageTiny.Source = "sy_gou_icon.png";
                widgetView.imageTiny.ClassId = "sy_gou_icon.png";
                dbModuleDisplay model = new dbModuleDisplay();
                model.AddTime = DateTime.Now;
                model.ModuleName = widgetView.Contents;
                App.Database.SaveModDisplay(model);
            }
            else
            {
                widgetView.imageTiny.Source = "";
                widgetView.imageTiny.ClassId = "";
                dbModuleDisplay model = new dbModuleDisplay();
                model.AddTime = DateTime.Now;
                model.ModuleName = widgetView.Contents;
                App.Database.RemoveModDisplay(model);
            }

            viewmodel.SortModule(App.Database.GetUserMenu(), App.Database.GetModDisplays());
            viewmodel.SaveModelSetting();
            await viewmodel.applicationService.PostModuleUseLog("模块设置", widgetView.Contents, "点击", "");
        }
        /// <summary>
        /// An async void toast that lasts one second; its title is a fixed prefix plus the
        /// lowercased notification type.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }


    }
}
