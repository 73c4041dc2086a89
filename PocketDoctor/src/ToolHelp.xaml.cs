/*
 * Help manual page with a fixed list of topics; tapping a topic opens its web page. initData fills
 * a plain List before it becomes ItemsSource, and the List sends no change notices, so entries
 * added later would not appear. The tap handler joins AppGlobal.Host, AppGlobal.HelpUrll and the
 * topic's file name into a URL, then pushes a WebViewShow titled with the topic name plus "帮助手册".
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using Ralnerex.Core;

namespace PocketDoctor
{
    /// <summary>
    /// 帮助手册
    /// </summary>
    public partial class ToolHelp : ContentPage
    {
        private List<HelpEntity> listHelp = new List<HelpEntity>();
        public ToolHelp()
        {
            InitializeComponent();
            this.Title = "帮助手册";
            // The cell template is set before ItemsSource so each row is built as a HelpCellView.
            listviewHelp.ItemTemplate = new DataTemplate(typeof(HelpCellView));
            initData();
            listviewHelp.ItemsSource = listHelp;

            listviewHelp.ItemTapped += ListviewHelp_ItemTapped;
        }

        private async void ListviewHelp_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var entity = e.Item as HelpEntity;
            // The joined HelpUrll + WebUrl string goes to string.Format as the format string, so
            // any brace in either part would be read as a format item.
            string url = AppGlobal.Host + string.Format(AppGlobal.HelpUrll + entity.WebUrl);
            await Navigation.PushAsync(new WebViewShow(url, entity.Title + "帮助手册", "webpage", false));
        }

        private void initData()
        {
            // Insertion order is the display order; each topic maps to a numbered page, 1.html to
            // 17.html, relative to the help path.
            listHelp.Add(new HelpEntity("掌上医院员工版概述", "1.html"));
            listHelp.Add(new HelpEntity("掌上医院员工版使用说明", "2.html"));
            listHelp.Add(new HelpEntity("登录", "3.html"));
            listHelp.Add(new HelpEntity("锁屏验证", "4.html"));
            listHelp.Add(new HelpEntity("系统主界面", "5.html"));
            listHelp.Add(new HelpEntity("功能模块加载", "6.html"));
            listHelp.Add(new HelpEntity("移动决策", "7.html"));
            listHelp.Add(new HelpEntity("直通车", "8.html"));
            listHelp.Add(new HelpEntity("患者管理", "9.html"));
            listHelp.Add(new HelpEntity("会诊管理", "10.html"));
            listHelp.Add(new HelpEntity("医学资讯", "11.html"));
            listHelp.Add(new HelpEntity("门诊排班", "12.html"));
            listHelp.Add(new HelpEntity("院内通知", "13.html"));
            listHelp.Add(new HelpEntity("医学公式", "14.html"));
            listHelp.Add(new HelpEntity("联系人", "15.html"));
            listHelp.Add(new HelpEntity("365党员志愿服务", "16.html"));
            listHelp.Add(new HelpEntity("手术排班", "17.html"));
        }
    }

    /// <summary>
    /// 帮助手册实体构建
    /// </summary>
    public class HelpEntity
    {
        public string Title { get; set; }
        public string WebUrl { get; set; }
        public HelpEntity()
        { }
        /// <summary>
        /// Stores the display title and the page file name that the tap handler appends to the help
        /// base URL.
        /// </summary>
        public HelpEntity(string title, string url)
        {
            this.Title = title;
            this.WebUrl = url;
        }
    }
}
