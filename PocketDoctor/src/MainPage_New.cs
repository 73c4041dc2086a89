/*
 * Main slide-out page: the master side is a HomeMasterView menu, and the detail side shows the
 * page it selects inside a dark blue NavigationPage. Each menu type gets one NavigationPage,
 * created on first selection and kept in the pages dictionary. Returning to a menu entry therefore
 * brings back that entry's navigation stack.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Helpers;

using Refit;
using ModernHttpClient;
using Ralnerex.Framework.Response;


using XLabs.Ioc;
namespace PocketDoctor
{
    /// <summary>
    /// 主页面
    /// </summary>
    public class MainPage_New : MasterDetailPage
    {
        HomeMasterView master;
        MainPageViewModel ViewModel => BindingContext as MainPageViewModel;
        /// <summary>
        /// One NavigationPage per MenuType; Home is added by the constructor, the others on their
        /// first selection.
        /// </summary>
        Dictionary<MenuType, NavigationPage> pages;

        public MainPage_New()
        {
            pages = new Dictionary<MenuType, NavigationPage>();

            // Must be set before the master is created, because ViewModel reads BindingContext and
            // would otherwise be null.
            BindingContext = new MainPageViewModel();
            this.Master = master = new HomeMasterView(ViewModel);
            // At this point PageSelection is the HomePage that HomeMasterView set in its
            // constructor, before PageSelectionChanged was assigned.
            this.Detail = new NavigationPage(master.PageSelection)
            {
                BarBackgroundColor=Ralnerex.Framework.Helpers.Color.DarkBlue.ToFormsColor(),
                BarTextColor=Xamarin.Forms.Color.White
            };
            pages.Add(MenuType.Home, (NavigationPage)this.Detail);

            // Called from the PageSelection setter after the new page is stored, so
            // master.PageSelection here is already the page chosen for menuType.
            master.PageSelectionChanged = (menuType) =>
            {
                NavigationPage nagationPage;
                if (pages.ContainsKey(menuType))
                {
                    nagationPage = pages[menuType];
                }

                else
                {
                    nagationPage = new NavigationPage(master.PageSelection)
                    {
                        BarBackgroundColor = Ralnerex.Framework.Helpers.Color.DarkBlue.ToFormsColor(),
                        BarTextColor = Xamarin.Forms.Color.White
                    };
                    pages.Add(menuType, nagationPage);
                }


                Detail = nagationPage;
                Detail.Title = master.PageSelection.Title;
                // Closes the menu pane after the switch so the selected page is visible.
                IsPresented = false;

            };
            this.Icon = "slideout.png";
        }

        /// <summary>
        /// Performs the same lookup-or-create and switch steps as the PageSelectionChanged handler,
        /// for a given menu type.
        /// </summary>
        void SwitchDetailPage(MenuType menuType)
        {
            NavigationPage nagationPage;
            if (pages.ContainsKey(menuType))
            {
                nagationPage = pages[menuType];
            }
            else
            {
                nagationPage = new NavigationPage(master.PageSelection)
                {
                    BarBackgroundColor = Ralnerex.Framework.Helpers.Color.DarkBlue.ToFormsColor(),
                    BarTextColor = Xamarin.Forms.Color.White
                };
                pages.Add(menuType, nagationPage);
            }

            this.Detail = nagationPage;
            Detail.Title = master.PageSelection.Title;
            IsPresented = false;
        }
    }
}
