using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Ralnerex.Framework;
using System.Collections.ObjectModel;
using System.Collections;
using PocketDoctor;

namespace PocketDoctor
{
	public partial class GroupDetail : ContentPage
	{
		private List<dbUserInfo> UserInfoo;
		private dbUserInfo userInfoo;
		private ContactViewModel viewmodel;
		private dbContactGroup editentity;
		public event GroupDetail.saveorupdatedelegate saveorupdateevent;
		public delegate void saveorupdatedelegate();
		private ApiContactGroup TagContactGroup;
		private List<ApiContactGroupMember> listGroupMember;
		private ObservableCollection<ApiContactGroupMember> listContactMembers;
		public GroupDetail()
		{
			InitializeComponent();
		}

        public GroupDetail(ApiContactGroup entity):this()
        {
			this.TagContactGroup = new ApiContactGroup();
			this.listGroupMember = new List<ApiContactGroupMember>();
			this.listContactMembers = new ObservableCollection<ApiContactGroupMember>(); 
			this.TagContactGroup = entity;
			this.viewmodel = new ContactViewModel();
			this.viewmodel.RefreshDataEvent += new ContactViewModel.RefreshDataDelegate(Viewmodel_RefreshDataEvent);
			this.Title = TagContactGroup.Name;
			this.UserInfoo = App.Database.GetUserInfo();
			if (this.UserInfoo != null && this.UserInfoo.Count != 0)
				this.userInfoo = this.UserInfoo[0];
			ToolbarItem toolbarItem1 = new ToolbarItem();
			toolbarItem1.Text = "编辑";
			ToolbarItem toolbarItem2 = toolbarItem1;
			toolbarItem2.Command = (ICommand)new Xamarin.Forms.Command((Action<object>)(c =>
			{
				if (this.userInfoo != null && this.TagContactGroup.MemberId == this.userInfoo.MemberId)
				{
					GroupEdit groupEdit = new GroupEdit(this.TagContactGroup);
					groupEdit.saveorupdateevent += new GroupEdit.saveorupdatedelegate(Editpage_saveorupdateevent);
					this.Navigation.PushAsync((Page)groupEdit);
				}
				else
					this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "没有权限");
			}));
			ToolbarItem toolbarItem3 = new ToolbarItem();
			toolbarItem3.Text = "删除";
			ToolbarItem toolbarItem4 = toolbarItem3;
			toolbarItem4.Command = (ICommand)new Xamarin.Forms.Command((Action<object>)(c =>
			{
				this.viewmodel.DeleteContactGroup(this.TagContactGroup.Id);
			}));
			this.ToolbarItems.Add((ToolbarItem)toolbarItem2);
			this.ToolbarItems.Add((ToolbarItem)toolbarItem4);
			this.listview1.ItemTemplate = new DataTemplate(typeof(ContactMemberCellView));
			this.messageBtn.Clicked += new EventHandler(MessageBtn_Clicked);
			this.initData();
		}

		private void MessageBtn_Clicked(object sender, EventArgs e)
		{
			this.Navigation.PushAsync((Page) new SendMessage(this.TagContactGroup));
		}

		private void Viewmodel_RefreshDataEvent()
		{
			foreach (dbContactGroup dbcontactgroup in App.Database.GetContactGroup())
			{
				if (dbcontactgroup.group_name.Equals(this.TagContactGroup.Name))
					App.Database.removeContactGroup(dbcontactgroup);
			}
			this.Navigation.PopAsync();
		}

		private void Editpage_saveorupdateevent(ApiContactGroup entity)
		{
			this.TagContactGroup = entity;
			this.initData();
		}

		private void initData()
		{
			this.listContactMembers.Clear();
			this.listGroupMember = this.TagContactGroup.Members;
			foreach (ApiContactGroupMember contact in this.listGroupMember)
			{
				listContactMembers.Add(contact);
			}
			this.listview1.ItemsSource = (IEnumerable)this.listContactMembers;
		}

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1.0), (object)null);
		}
    }
}
