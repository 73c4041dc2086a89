/*
 * Builds the home screen: a banner, two header shortcut images, and a four-column grid of module
 * tiles. On each appearance it rebuilds the grid from the user's menu and display settings stored
 * in the local database. Connectivity is tracked through a plugin event into both a page property
 * and the global flag, and every tap handler checks that flag before navigating. Tapping a tile
 * dispatches on its title to open a page or a web view, then records the tap locally and posts a
 * usage log through the view model's application service.
 */
using System.Collections.Generic;
using Ralnerex.Framework;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ralnerex.Core;
using System;
using XLabs.Platform;
using XLabs.Ioc;
using System.Linq;
using Connectivity.Plugin;
using Acr.Settings;
using XLabs.Platform.Device;
using Toasts.Forms.Plugin.Abstractions;
using System.Text;

namespace PocketDoctor
{
    /// <summary>
    /// Login-aware home page; `IsLoginIn` and `JumpToLogin` come from the base class and gate some
    /// of the destinations.
    /// </summary>
    public class HomePage : BaseLoginPage
    {
        /// <summary>
        /// Display width read once in the constructor; it stays 0 when the device reports no
        /// display.
        /// </summary>
        double deviceWidth;
        /// <summary>
        /// Derived as width * 3 / 17 in integer math, e.g. a width of 340 gives 60.
        /// </summary>
        int imageHeight;
        IDevice device;
        bool IsConnected { get; set; }
        /// <summary>
        /// A single grid instance reused across appearances; `OnAppearing` clears its children and
        /// `InitGridView` re-adds it to the layout.
        /// </summary>
        Grid dashboard = new Grid
        {
            ColumnSpacing = 0,
            RowSpacing = 0,
            VerticalOptions = LayoutOptions.FillAndExpand
        };

        /// <summary>
        /// Tile descriptions for the current appearance, each holding its own grid column and row.
        /// </summary>
        List<DashSquare> listSquare = new List<DashSquare>();
        HomeViewModel viewmodel;
        public HomePage()
        {

            // The device must be resolved before the display width is read further down.
            device = Resolver.Resolve<IDevice>();
            // Loads the XAML and binds the named elements; the header images used below stay null
            // until this runs.
            InitializeComponent();
            IsConnected = CrossConnectivity.Current.IsConnected;
            // Seeds the global flag that the tap handlers check, so taps made before any
            // connectivity change still see the current state.
            AppGlobal.IsContectedNet = IsConnected;
            CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
            viewmodel = new HomeViewModel();
            BindingContext = viewmodel;
            if (device.Display != null)
            {
                deviceWidth = device.Display.Width;
                imageHeight = (int)deviceWidth * 3 / 17;
            }
            // One recognizer is shared by both header images; `OnHeaderButtonTapped` tells them
            // apart by comparing the sender.
            var TapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer.Tapped += OnHeaderButtonTapped;
            btn_message.GestureRecognizers.Add(TapGestureRecognizer);
            btn_directcar.GestureRecognizers.Add(TapGestureRecognizer);
            // On iOS the banner gets a fixed height of 140.
            if (Device.OS == TargetPlatform.iOS)
            {
                this.imagegalley1.HeightRequest = 140;
            }
            imagegalley1.Aspect = Aspect.AspectFill;
            imagegalley1.Source = "sy_banner.png";

            var SnapShots = new ToolbarItem
            {
                Text = "Snap",
                Command = new Command(async () =>
                {
                    await DependencyService.Get<IScreenshotManager>().CaptureAsync();
                })
            };

            // Four star-sized rows and four star-sized columns give every cell an equal share of
            // the grid.
            for (int r = 0; r < 4; r++)
                dashboard.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            for (int c = 0; c < 4; c++)
                dashboard.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            // A user who is not logged in is sent to the login page; a logged-in user whose stored
            // flag is "1" gets the password reset page as a modal.
            if (!IsLoginIn)
            {
                Navigation.PushAsync(new LoginPage());
            }
            else
            {
                // The default "0" means a missing setting never triggers the reset.
                string temppassword = Settings.Local.Get<string>("needChangePassword", "0");
                if (temppassword.ToString() == "1")
                {
                    Navigation.PushModalAsync(new ForgetPwd("重置密码"));
                }
            }

        }

        /// <summary>
        /// Keeps every menu entry in its original order and sets `Actived` to 1 when any display
        /// record has the same module name, otherwise 0. The entries passed in are changed in
        /// place, and empty input returns an empty list.
        /// </summary>
        public List<dbUserMenu> SortModule(List<dbUserMenu> menus, List<dbModuleDisplay> displays)
        {
            var result = new List<dbUserMenu>();
            foreach (var item in menus)
            {
                string temp_name = item.Name;
                if (displays.Where(c => c.ModuleName == temp_name).FirstOrDefault() != null)
                {
                    item.Actived = 1;
                    result.Add(item);
                }
                else
                {
                    item.Actived = 0;
                    result.Add(item);
                }
            }
            return result;
        }

        protected override void OnAppearing()
        {
            // Clearing first stops tiles from earlier appearances from piling up in the reused
            // grid.
            dashboard.Children.Clear();

            listSquare = new List<DashSquare>();
            var UserMenus = App.Database.GetUserMenu();
            var Displays = App.Database.GetModDisplays();
            int temp_row = 0;
            int temp_col = 0;
            // Active flags are set first, then the entries are ordered by `SortId`.
            UserMenus = SortModule(UserMenus, Displays).OrderBy(c => c.SortId).ToList();//重新排序

            var width = AppGlobal.Dev.Display.Width; //屏幕宽度

            foreach (var Module in UserMenus)
            {
                string temp_name = Module.Name;
                // Only active modules take a cell, filling the grid row by row.
                if ( Module.Actived == 1)
                {
                    // The icon field holds '|'-separated parts, and the tile uses the second one.
                    var icon = Module.Icon.Split('|');
                    listSquare.Add(new DashSquare(icon[1], "", "", temp_name, temp_col, temp_row));

                    // Wraps after the fourth column; for example, five active modules fill
                    // (0,0)…(3,0) and then (0,1).
                    temp_col++;
                    if (temp_col == 4)
                    {
                        temp_col = 0;
                        temp_row++;
                    }
                }
            }
            if (temp_col == 4)
            {
                temp_col = 0;
                temp_row++;
            }
            // The "更多" tile always goes in the next free cell, e.g. (1,1) after five modules or
            // (0,1) after four.
            listSquare.Add(new DashSquare("sy_gengduo_icon.png", "", "", "更多", temp_col, temp_row));
            InitGridView(listSquare);
            // True while the home page is showing and reset in `OnDisappearing`.
            AppGlobal.IsExist = true;
            base.OnAppearing();
        }
        /// <summary>
        /// Creates one tile view per entry, attaches a tap handler, places the tile at its stored
        /// column and row, and then puts the grid into the layout.
        /// </summary>
        void InitGridView(List<DashSquare> listSquare)
        {
            // Clearing the layout keeps the shared grid from being added to it twice on later
            // appearances.
            layout_grid.Children.Clear();
            for (int i = 0; i < listSquare.Count; i++)
            {
                DashWidgetView square_view = new DashWidgetView(listSquare[i]);
                square_view.Tapped += async (sender, e) =>
                {
                    // When offline, the handler shows a toast and returns before any navigation or
                    // logging.
                    if (!AppGlobal.IsContectedNet)
                    {
                        ShowToast(ToastNotificationType.Error, "网络未连接,请设置网络");
                        return;
                    }

                    // The tag is the tile title, which is the module name passed to `DashSquare`
                    // in `OnAppearing`.
                    string temptag = e.Text;
                    if (temptag.Equals("消息中心"))
                    {
                        await Navigation.PushAsync(new MessageCenter());
                    }
                    else if (temptag.Equals("日程提醒"))
                    {
                        await Navigation.PushAsync(new CalendarRemind());
                    }
                    else if (temptag.Equals("患者管理"))
                    {
                        await Navigation.PushAsync(new PatientMenu());
                    }
                    else if (temptag.Equals("移动决策"))
                    {
                        if (IsLoginIn)
                        {
                            await Navigation.PushAsync(new MobileDecision());
                        }
                        else
                        {
                            JumpToLogin();
                        }
                    }
                    else if (temptag.Equals("门诊排班"))
                    {
                        await Navigation.PushAsync(new OutPatientSchedu());
                    }
                    else if (temptag.Equals("会诊管理"))
                    {
                        await Navigation.PushAsync(new PatientConsultation());
                    }
                    else if (temptag.Equals("预约管理"))
                    {
                        await Navigation.PushAsync(new Reservation());
                    }
                    else if (temptag.Equals("更多"))
                    {
                        if (IsLoginIn)
                        {
                            await Navigation.PushAsync(new SetModule());
                        }
                        else
                        {
                            JumpToLogin();
                        }
                    }
                    else if (temptag.Equals("医学资讯"))
                    {
                        await Navigation.PushAsync(new MedicalInfo());
                    }
                    else if (temptag.Equals("365党员志愿服务"))
                    {
                        // The user number is formatted into the configured login URL and opened in
                        // a web view.
                        string url365 = string.Format(AppGlobal.dangyuan_login_url, AppGlobal.CurrentUserNo);
                        await Navigation.PushAsync(new WebViewShow(url365, "365党员志愿服务", "webpage", false));
                    }
                    else if (temptag.Equals("医学公式"))
                    {
                        await Navigation.PushAsync(new MedicalClassify());
                    }
                    else if (temptag.Equals("危急值管理"))
                    {
                        await Navigation.PushAsync(new PatientCritical());
                    }
                    else if (temptag.Equals("随访管理"))
                    {
                        // A visit token is fetched first and then passed to the web page together
                        // with the doctor-view URL built from the visit host.
                        PatientDetailViewModel viewmodel = new PatientDetailViewModel("visit");

                        string visiturl = AppGlobal.VisitHost + string.Format(AppGlobal.visit_doctorview, AppGlobal.CurrentUserNo);

                        var token = await viewmodel.GetVisitPatientToken();
                        await Navigation.PushAsync(new VisitPatientWebPage(visiturl, token));
                    }
                    else if (temptag.Equals("不良事件"))
                    {
                        await Navigation.PushAsync(new AdverseEvent());


                    }
                    else if (temptag.Equals("手术排班"))
                    {
                        var daschedulUrl = AppGlobal.Host + string.Format(AppGlobal.operationschedul_url, AppGlobal.CurrentUserNo);
                        await Navigation.PushAsync(new WebViewShow(daschedulUrl, "手术排班", "webpage", false));
                    }
                    else if (temptag.Equals("先进评选"))
                    {
                        if (IsLoginIn)
                        {
                            await Navigation.PushAsync(new PerformaceRating());
                        }
                        else
                        {
                            JumpToLogin();
                        }
                    }
                    else if (temptag.Equals("OA系统"))
                    {
                        // The OA parameter is the Base64 of the UTF-8 bytes of the user number
                        // with a fixed suffix appended, and it is formatted into the OA URL.
                        var userno = @Convert.ToBase64String(Encoding.UTF8.GetBytes(AppGlobal.CurrentUserNo + "ekyy"));
                        var oaurl = string.Format(AppGlobal.OAUrl, userno);
                        await Navigation.PushAsync(new WebViewShow(oaurl, "OA系统", "webpage", false));
                    }

                    // These run for every online tap, including tags that match no branch and
                    // branches that only redirect to login.
                    App.Database.UpdateModRate(temptag);
                    await viewmodel.applicationService.PostModuleUseLog("首页", temptag, "点击", "");
                };
                dashboard.Children.Add(square_view, listSquare[i].Column, listSquare[i].Row);
            }
            layout_grid.Children.Add(dashboard);
        }
        /// <summary>
        /// Clears the visibility flag set in `OnAppearing`.
        /// </summary>
        protected override void OnDisappearing()
        {
            AppGlobal.IsExist = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Fire-and-forget toast shown for one second, titled with "操作 " followed by the
        /// notification type in lower case.
        /// </summary>
        async void ShowToast(ToastNotificationType type, string msg)
        {
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private StackLayout lay_parent;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private Image imagegalley1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private Image btn_message;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private Image btn_directcar;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private ScrollView menuScrollView;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private StackLayout layout_grid;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(HomePage));
            lay_parent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "lay_parent");
            imagegalley1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "imagegalley1");
            btn_message = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "btn_message");
            btn_directcar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "btn_directcar");
            menuScrollView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "menuScrollView");
            layout_grid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "layout_grid");
        }

        /// <summary>
        /// Shows a toast only when the connection is lost, then copies the new state into both the
        /// global flag and the page property.
        /// </summary>
        private void OnConnectivityChanged(object sender, Connectivity.Plugin.Abstractions.ConnectivityChangedEventArgs args)
        {
            if (!args.IsConnected)
            {
                ShowToast(ToastNotificationType.Error, "网络状态不可用");
            }
            AppGlobal.IsContectedNet = args.IsConnected;
            IsConnected = args.IsConnected;
        }

        /// <summary>
        /// Handles taps on both header images; each one requires a connection and a login, and
        /// after navigating it posts a usage log under its own module name.
        /// </summary>
        private async void OnHeaderButtonTapped(object sender, EventArgs e)
        {
            if (!AppGlobal.IsContectedNet)
            {
                ShowToast(ToastNotificationType.Error, "网络未连接,请设置网络");
                return;
            }

            if (sender == btn_message)
            {
                if (IsLoginIn)
                {
                    await Navigation.PushAsync(new MessageCenter());
                    await viewmodel.applicationService.PostModuleUseLog("首页", "院内通知", "点击", "");
                }
                else
                {   
                    JumpToLogin();  
                }
            }
            else if (sender == btn_directcar)
            {
                if (IsLoginIn)
                {
                    await Navigation.PushAsync(new EmployTrain());
                    await viewmodel.applicationService.PostModuleUseLog("首页", "员工直通车", "点击", "");
                }
                else
                {
                    JumpToLogin();
                }
            }
        }
    }
}
