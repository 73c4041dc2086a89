/*
 * Page listing three volunteer service entries, each opening a web page in WebViewShow with its
 * URL from AppGlobal.
 */
using System;
using Ralnerex.Framework;
using Xamarin.Forms;
using System.Collections.ObjectModel;

using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services;
using Ralnerex.Core;
namespace PocketDoctor
{
    public partial class DangYuan365 : ContentPage
    {
        public DangYuan365()
        {
            InitializeComponent();
            this.Title = "365党员志愿服务";
            // initData must run first, because list_Dangyuan is still null until it creates the
            // collection that is then bound as ItemsSource.
            initData();
            this.listviewDangyuan.ItemTemplate = new DataTemplate(typeof(NavCellView));
            this.listviewDangyuan.ItemsSource = list_Dangyuan;
            this.listviewDangyuan.ItemTapped += ListviewDangyuan_ItemTapped;
        }

        /// <summary>
        /// The tapped entry's Contname chooses the URL and title; a name that matches none of the
        /// three opens nothing. The selection is cleared afterwards so the same entry can be tapped
        /// again.
        /// </summary>
        private void ListviewDangyuan_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            NavEntity entity = e.Item as NavEntity;
            if (entity.Contname.Equals("岗位预约"))
            {
                string url = AppGlobal.dangyuan_yuyue_url;
                this.Navigation.PushAsync(new WebViewShow(url, "岗位预约", "webpage", false));
            }
            else if (entity.Contname.Equals("我的项目"))
            {
                string url = AppGlobal.dangyuan_xiangmu_url_onlist;
                this.Navigation.PushAsync(new WebViewShow(url, "我的项目", "webpage", false));
            }
            else if (entity.Contname.Equals("过往项目"))
            {
                string url = AppGlobal.dangyuan_xiangmu_url_offlist;
                this.Navigation.PushAsync(new WebViewShow(url, "过往项目", "webpage", false));
            }
            ((ListView)sender).SelectedItem = null;
        }

        private void initData()
        {
            list_Dangyuan = new ObservableCollection<NavEntity>();
            list_Dangyuan.Add(new NavEntity("", "岗位预约", ""));
            list_Dangyuan.Add(new NavEntity("", "我的项目", ""));
            list_Dangyuan.Add(new NavEntity("", "过往项目", ""));
        }
        ObservableCollection<NavEntity> list_Dangyuan;
    }
}
