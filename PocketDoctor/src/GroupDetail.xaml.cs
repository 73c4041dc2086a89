/*
 * Shows the members of one contact group and offers edit, delete and message actions for it. The
 * entity constructor does all the setup, so the parameterless one alone leaves the page
 * unpopulated. Editing opens GroupEdit only for the group's owner, and its save callback replaces
 * the group and refills the list. Deleting goes through the view model, whose refresh event
 * removes matching local group rows and pops the page.
 */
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
		private List<dbUserInfo> listUserInfo;
		private dbUserInfo userInfo;
		private ContactViewModel viewmodel;
		private dbContactGroup editentity;
		public event GroupDetail.saveorupdatedelegate saveorupdateevent;
		public delegate void saveorupdatedelegate();
		private ApiContactGroup TagContactGroup;
		private List<ApiContactGroupMember> listGroupMember;
		/// <summary>
		/// Bound as ItemsSource and refilled in place by initData.
		/// </summary>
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
			this.listUserInfo = App.Database.GetUserInfo();
			// With no stored user, userInfo stays null and the edit check below fails.
			if (this.listUserInfo != null && this.listUserInfo.Count != 0)
				this.userInfo = this.listUserInfo[0];
			ToolbarItem tool_edit = new ToolbarItem();
			tool_edit.Text = "编辑";
			tool_edit.Command = new Xamarin.Forms.Command(c =>
			{
				// Only the user whose MemberId owns the group may edit; with no stored user or
				// another owner, an info toast is shown instead.
				if (this.userInfo != null && this.TagContactGroup.MemberId == this.userInfo.MemberId)
				{
					GroupEdit groupEdit = new GroupEdit(this.TagContactGroup);
					groupEdit.saveorupdateevent += new GroupEdit.saveorupdatedelegate(Editpage_saveorupdateevent);
					this.Navigation.PushAsync(groupEdit);
				}
				else
					this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Info, "没有权限");
			});
			ToolbarItem tool_delete = new ToolbarItem();
			tool_delete.Text = "删除";
			tool_delete.Command = new Xamarin.Forms.Command(c =>
			{
				// The page is closed in Viewmodel_RefreshDataEvent, not here.
				this.viewmodel.DeleteContactGroup(this.TagContactGroup.Id);
			});
			this.ToolbarItems.Add(tool_edit);
			this.ToolbarItems.Add(tool_delete);
			this.listview1.ItemTemplate = new DataTemplate(typeof(ContactMemberCellView));
			this.messageBtn.Clicked += new EventHandler(MessageBtn_Clicked);
			this.initData();
		}

		private void MessageBtn_Clicked(object sender, EventArgs e)
		{
			this.Navigation.PushAsync(new SendMessage(this.TagContactGroup));
		}

		private void Viewmodel_RefreshDataEvent()
		{
			// Every local group row with the same name is removed, so rows duplicated by name all
			// go.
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
			// Cleared first so that a refill after editing replaces the members rather than
			// appending to them; each member is then copied into the observable collection.
			this.listContactMembers.Clear();
			this.listGroupMember = this.TagContactGroup.Members;
			foreach (ApiContactGroupMember contact in this.listGroupMember)
			{
				listContactMembers.Add(contact);
			}
			this.listview1.ItemsSource = this.listContactMembers;
		}

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1.0), null);
		}
    }
}
