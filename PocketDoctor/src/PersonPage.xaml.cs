/*
 * Personal page with a settings list and a login/logout button. OnAppearing rebuilds the view
 * model's items, shows the stored user's name, labels the button by whether a user record exists,
 * and sets AppGlobal.IsExist, which OnDisappearing clears. Tapping the personal message item opens
 * it as a web page when logged in, or sends the user to login. The button runs ClearAllUserData,
 * which empties local database tables, the contact version setting, the global token and user
 * fields, and the secure blob cache, then pushes the login page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Ralnerex.Core;
using Ralnerex.Framework;
using Acr.UserDialogs;
using Acr.Settings;
using ModernHttpClient;
using System.Net.Http;
using Akavache;
using BlobCacheConstants = Akavache.BlobCache;
using Newtonsoft.Json;
using Plugin.Connectivity;
using XFExtensions = PocketDoctor;
using Ralnerex.Framework.Config;
using Ralnerex.Framework.ViewModels;
namespace PocketDoctor
{
	public partial class PersonPage : BaseLoginPage
	{
        PersonViewModel viewmodel;

		public PersonPage ()
		{
			InitializeComponent ();
			viewmodel = new PersonViewModel ();
			this.BindingContext = viewmodel;
            this.listview2.ItemTemplate = new DataTemplate(typeof(XFExtensions.PersonMessageCellView));
            this.listview2.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "SettItems");
            this.listview2.ItemTapped += async (sender, e) =>
              {
                  // Selection is cleared before any navigation so the row does not stay
                  // highlighted.
                  this.listview2.SelectedItem = null;
                  XFExtensions.PersonMessageEntity temp_entity = (XFExtensions.PersonMessageEntity)e.Item;
                  switch (temp_entity.Contname)
                  {
                      case "个人消息":
                          if (IsLoginIn)
                              await this.Navigation.PushAsync(new XFExtensions.WebViewShow(AppGlobal.Host + AppGlobal.personal_message_url, "个人消息", "webpage", false));
                          else
                              this.JumpToLogin();
                          break;
                  }  
                  // Every tapped item is logged, including items the switch does not handle.
                  await viewmodel.applicationService.PostModuleUseLog("我的",temp_entity.Contname, "", "");
              };
        
            this.btn_login.Clicked += Btn_Click;
  
        }



        private async void Btn_Click(object sender, EventArgs e)
        {
            // The label was set in OnAppearing, and it decides between confirmed logout and a
            // plain jump to login.
            if (this.btn_login.Text.Trim().Equals("退出登录"))
            {
                // Cancelling skips clearing and navigation, but the click is still logged below.
                if (await this.DisplayAlert("提示", "确定退出? 清除用户数据", "确定", "取消"))
                {
                    ClearAllUserData();

                    await this.Navigation.PushAsync(new LoginPage());

                }

            }
            else
            {
                // The login path also clears stored data first, so login starts from an empty
                // state.
                ClearAllUserData();
                await this.Navigation.PushAsync(new LoginPage());
            }
            // The button label changes only in OnAppearing, so this logs the label that was
            // clicked.
            await viewmodel.applicationService.PostModuleUseLog("我的", this.btn_login.Text.Trim(), "", "");

        }
        private void ClearAllUserData()
        {
            App.Database.ClearToken();
            App.Database.ClearAuthority();
            App.Database.ClearUserDept();
            App.Database.ClearAfficeStatus();
            App.Database.ClearContact();
            App.Database.ClearContactsSupInfo();
            App.Database.ClearContactSpecies();
            App.Database.ClearPatientFavor();
            App.Database.ClearCommonContact();
            Settings.Local.Remove("contactVer");
            // The chained assignment sets the token, current user and user number to the same
            // empty string.
            AppGlobal.Token =
            AppGlobal.CurrentUser =
            AppGlobal.CurrentUserNo = "";
            // Invalidation is done only when the secure cache exists.
            if (BlobCacheConstants.Secure != null)
                BlobCacheConstants.Secure.InvalidateAll();
        }



        protected override void OnAppearing()
        {
            viewmodel.initSettItems();
            // ItemsSource is assigned directly after initSettItems rebuilds the items, besides the
            // binding set in the constructor.
            this.listview2.ItemsSource = viewmodel.SettItems;
            var list_user = App.Database.GetUserInfo();
            // The page counts as logged in when at least one stored user record exists, and the
            // first record's name is shown.
            this.username.Text = list_user.Count > 0 ? list_user[0].Name : "未登录";
            this.btn_login.Text = list_user.Count > 0 ? "退出登录" : "登录";
            AppGlobal.IsExist = true;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            AppGlobal.IsExist = false;
            base.OnDisappearing();
        }




	}
}
