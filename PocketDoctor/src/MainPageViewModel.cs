/*
 * View model for the main page: sets the title and fills MenuItems with four entries, home,
 * contacts, personal and more, in that order. iOS and other platforms differ only in icon file
 * names, and no entry uses MenuType.Setting.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ralnerex.Framework;
using Ralnerex.Framework.Helpers;

namespace PocketDoctor
{
    public class MainPageViewModel : BaseViewModel
    {

        
        public ObservableCollection<HomeMenuItem> MenuItems { get; set; }


        public MainPageViewModel()
        {
            // CanLoadMore and Title come from BaseViewModel; Title is what NewBaseView binds the
            // master page's title to.
            CanLoadMore = true;
            Title = "示例医院员工";
            MenuItems = new ObservableCollection<HomeMenuItem>();
            //底部导航的初始化
            if (Device.OS == TargetPlatform.iOS)
            {  //IOS端
                // Home must stay first, because HomeMasterView selects MenuItems[0] at start-up;
                // Id values follow list order.
                MenuItems.Add(new HomeMenuItem { Id = 0, Title = "首页", MenuType = MenuType.Home, Icon = "tab_shouye_icon_default.png", });
                MenuItems.Add(new HomeMenuItem { Id = 1, Title = "联系人", MenuType = MenuType.Contact, Icon = "tab_lianxiren_icon_default.png", });
                MenuItems.Add(new HomeMenuItem { Id = 2, Title = "我的", MenuType = MenuType.Person, Icon = "tab_wode_icon_default.png", });
                MenuItems.Add(new HomeMenuItem { Id = 3, Title = "更多", MenuType = MenuType.Tool, Icon = "tab_gengduo_icon_default.png", });
            }
            else
            {
                //其他平台
                MenuItems.Add(new HomeMenuItem { Id = 0, Title = "首页", MenuType = MenuType.Home, Icon = "gjl_shouye_icon.png", });
                // Same order and menu types as the iOS list, with the other icon set.
                MenuItems.Add(new HomeMenuItem { Id = 1, Title = "联系人", MenuType = MenuType.Contact, Icon = "gjl_lianxiren_icon.png", });
                MenuItems.Add(new HomeMenuItem { Id = 2, Title = "我的", MenuType = MenuType.Person, Icon = "gjl_wode_icon.png", });
                MenuItems.Add(new HomeMenuItem { Id = 3, Title = "更多", MenuType = MenuType.Tool, Icon = "gjl_gongju_icon.png", });
            }
        }
    }
}
