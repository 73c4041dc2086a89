/*
 * Builds a notice detail page from an AfficheEntity by filling the title and publish time, listing
 * attachments and rendering the HTML body in a web view. Each attachment becomes an
 * AttachmentEntity in an observable collection bound to the list. A tap on an attachment with a
 * supported extension opens it in WebViewShow. Every tap is logged through the view model, which
 * only the two-argument constructor creates.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using XLabs.Forms.Controls;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Geolocation;
using System.Collections.ObjectModel;
using PocketDoctor.View_白色主题;
using Ralnerex.Core;
using Acr.UserDialogs;

namespace PocketDoctor
{
	public partial class MessageDetail : ContentPage
	{
        MessageCenterViewModel viewmodel;
        ObservableCollection<AttachmentEntity> collec_attach = new ObservableCollection<AttachmentEntity>();

		/// <summary>
		/// Only builds the XAML controls, so viewmodel stays null and no data is shown.
		/// </summary>
		public MessageDetail ()

		{
            InitializeComponent();
          


        }

        public MessageDetail(string title,AfficheEntity afficheEntity)
        {
            InitializeComponent();


            viewmodel = new MessageCenterViewModel();
            Title = title;
            layoutAttach.IsVisible = false;
          
            // Makes the body web view as wide as the device display.
            noticeContent.WidthRequest = AppGlobal.Dev.Display.Width;

            //填充数据
            noticeTitle.Text = afficheEntity.Title;
            noticeCreateTime.Text = "发布时间： " + afficheEntity.CreateTimee;


            if (afficheEntity.listattchs.Count > 0)
            {

                layoutAttach.IsVisible = true;

                //填充数据
                List<AttachmentEntity> listEntity = new List<AttachmentEntity>();
      
                foreach (var item in afficheEntity.listattchs)
                {
                   
                   listEntity.Add(new AttachmentEntity(item));
                          
                    

                }
              
                foreach (var item in listEntity)
                {
                    collec_attach.Add(item);
                }

                // The separator is turned off and each row is given a fixed height, so the list
                // shows no lines and is sized to its rows.
                listview_attach.ItemTemplate = new DataTemplate(typeof(AttachCellView));
                listview_attach.SeparatorVisibility = SeparatorVisibility.None;       //设置不分割线
                // Gives the list 30 units of height per attachment, so three attachments give 90.
                listview_attach.HeightRequest = collec_attach.Count * 30;

                listview_attach.ItemsSource = collec_attach;       
                listview_attach.ItemTapped += async (sender, e) =>
                {
                    listview_attach.SelectedItem = null;
                    var tap = e.Item as AttachmentEntity;
                    // Takes the text after the last dot, so "report.docx" gives "docx". A name
                    // with no dot yields the whole name, because LastIndexOf returns -1.
                    string type = tap.FJName.Substring(tap.FJName.LastIndexOf('.') + 1, tap.FJName.Length - tap.FJName.LastIndexOf('.') - 1);

                    if (type.ToLower().Equals("rar") || type.ToLower().Equals("doc") || type.ToLower().Equals("xls") || type.ToLower().Equals("zip") || type.ToLower().Equals("docx") || type.ToLower().Equals("pdf") || type.ToLower().Equals("xlsx") || type.ToLower().Equals("ppt") || type.ToLower().Equals("pptx"))
                    {
                        // PushAsync is not awaited, so the log post below starts while the page is
                        // pushed.
                        Navigation.PushAsync(new WebViewShow(tap.FJPath, "附件", "webpage", false));

                    }


                    // Runs for every tap, including types that were not opened.
                    await viewmodel.applicationService.PostModuleUseLog("院内通知－通知详情", "附件"+tap.FJName, afficheEntity.Title+" "+afficheEntity.SType,"");
                };
               

            }
            else
            {
                layoutAttach.IsVisible = false;
            }


            if (string.IsNullOrEmpty(afficheEntity.Contents))
            {
                layoutWebView.IsVisible = false;
            }
            else
            {
                UserDialogs.Instance.ShowLoading("加载中");

                // Wraps the body fragment in a minimal html and body document so the web view can
                // render it.
                noticeContent.Source = new HtmlWebViewSource { Html = "<html><body>" + afficheEntity.Contents + "</body></html>" };

                noticeContent.LoadFinished += delegate
                {
                    // Closes the loading dialog opened before the source was set.
                    UserDialogs.Instance.HideLoading();
                };
            }

            //动态设置webview高度


            noticeContent.HeightRequest = AppGlobal.Dev.Display.Height - noticeTitle.HeightRequest - listview_attach.HeightRequest;



        }

        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // Shows a one-second toast titled "操作 " plus the lowercased type, so Success gives "操作
            // success".
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1), null);
        }



    }


}
