/*
 * Menu page for the master side of the main page: a heading and a list bound to
 * MainPageViewModel.MenuItems. Selecting a row creates the matching page on first use and keeps it
 * in a field. It then assigns that page to PageSelection, whose setter reports the row's MenuType
 * to PageSelectionChanged. The owner assigns PageSelectionChanged after construction, so the
 * default HomePage selection made in the constructor reaches no listener.
 */
using System;

using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;

namespace PocketDoctor
{
    /// <summary>
    /// 首页菜单类
    /// </summary>
    public class HomeMasterView : NewBaseView
    {
        /// <summary>
        /// Receives the MenuType of the row that led to the new page; null until the owner assigns
        /// it.
        /// </summary>
        public Action<MenuType> PageSelectionChanged;
        /// <summary>
        /// 当前页面
        /// </summary>
        private Page pageSelection;
        public Page PageSelection
        {
            get
            {
                return pageSelection;

            }
            set
            {
                // The page is stored before the callback runs, so the listener can read
                // PageSelection.
                pageSelection = value;
                if (PageSelectionChanged != null)
                {
                    PageSelectionChanged(menuType);
                }

            }
        }

        /// <summary>
        /// Each page is created once and reused for later selections of the same menu type.
        /// </summary>
        HomePage t_home;
        ToolPageTemp t_more ;
        PersonPage t_person;
        ContactsPage t_contact;
        /// <summary>
        /// Set by the ItemSelected handler before PageSelection changes; starts as Home, the first
        /// enum value.
        /// </summary>
        MenuType menuType;
       

        /// <summary>
        /// Homes the master view.
        /// </summary>
        /// <param name="viewModel">View model.</param>

        public HomeMasterView(MainPageViewModel viewModel)
        {
            Icon = "slideout.png";
            BindingContext = viewModel;

            #region master  中的背景色
            // Android uses a grey master background and other platforms a light one; the list
            // below uses the same pair.
            if (Device.OS == TargetPlatform.Android)
            {
                BackgroundColor =Color.FromHex( "#828c96");
            }
            else
            {
                BackgroundColor = Color.FromHex("#f8f8f8");
            }
            #endregion
            var masterView = new StackLayout
            {
                Spacing = 0
            };

            #region 导航的文字   掌上医+   最上面的文字
            Label Headline = new Label { Text = "导航", Font = Font.SystemFontOfSize(Xamarin.Forms.NamedSize.Medium) };
            var titleCell = new ContentView
            {

                Padding = new Thickness(10, 36, 0, 5),
                BackgroundColor = Color.Transparent,
                Content= Headline              
                
            };



            masterView.Children.Add(titleCell);
            #endregion
            ExListView listView = new ExListView
            {
                RowHeight =40,

                #region 设置背景色
                BackgroundColor = Device.OS == TargetPlatform.Android
                                    ? Color.FromHex("#828c96")
                                    : Color.FromHex("#f8f8f8"),
                #endregion

                ItemTemplate = new DataTemplate(typeof(MyImageCell)),
                ItemsSource = viewModel.MenuItems,
               
            };


            #region 默认页面
            t_home = new HomePage();
            // Sets the default page; PageSelectionChanged is still null here, so no callback runs.
            PageSelection = t_home;
            #endregion

            listView.ItemSelected += (sender, args) =>
            {
                // Clearing SelectedItem at the end of this handler raises ItemSelected again with
                // null, and that call returns here.
                if (args.SelectedItem == null)
                    return;
                var homeMenu = (args.SelectedItem) as HomeMenuItem;
                // Must be set before PageSelection, since the setter passes this field to the
                // callback.
                menuType = homeMenu.MenuType;

                switch (homeMenu.MenuType)
                {
                    case MenuType.Home:
                        if (t_home == null)
                            t_home = new HomePage();
                        PageSelection = t_home;
                        break;
                    case MenuType.Tool:
                        if(t_more ==null)
                            t_more = new ToolPageTemp();
                        PageSelection = t_more;
                        break;
                    case MenuType.Person:
                        if (t_person == null)
                            t_person = new PersonPage();
                        PageSelection = t_person;
                        break;
                    case MenuType.Contact:
                        if(t_contact == null)
                            t_contact = new ContactsPage();
                        PageSelection = t_contact;
                        break;
                    // Setting has no page here, so selecting such a row changes nothing.
                    default:
                        break;
                }

                ((ListView)sender).SelectedItem = null;
            };
            // Also clears the selection on tap, so the same row can be selected again on the next
            // tap.
            listView.ItemTapped += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            // Selecting the first row raises ItemSelected; since t_home already exists, this only
            // assigns the same HomePage again. MenuItems must hold at least one item, or the
            // indexer throws.
            listView.SelectedItem = viewModel.MenuItems[0];
            masterView.Children.Add(listView);
            Content = masterView;
        }
    }
}
