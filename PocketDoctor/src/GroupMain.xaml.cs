/*
 * Lists the user's contact groups and opens pages to create or inspect them. Each time the page
 * appears it asks ContactViewModel for the groups. The view model's refresh event then either
 * binds the returned list or shows a warning toast chosen by the result code. Tapping an item
 * passes it as an ApiContactGroup to GroupDetail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System.Collections.ObjectModel;
using System.Collections;

namespace PocketDoctor
{
	public partial class GroupMain : ContentPage
	{
		private ContactViewModel viewmodel;
		private ToolbarItem tool_new;
		public GroupMain()
		{
			InitializeComponent();
			this.viewmodel = new ContactViewModel("contactgroup");
			this.BindingContext = this.viewmodel;
			this.viewmodel.RefreshDataEvent += new ContactViewModel.RefreshDataDelegate(this.Viewmodel_RefreshDataEvent);
			ToolbarItem toolbarItem = new ToolbarItem();
			toolbarItem.Text = "新建";
			// The list reloads through OnAppearing when this page shows again after GroupAdd
			// closes.
			toolbarItem.Command = new Xamarin.Forms.Command(() => this.Navigation.PushAsync(new GroupAdd()));
			this.tool_new = toolbarItem;
			this.ToolbarItems.Add(this.tool_new);
			this.list_group.ItemTemplate = new DataTemplate(typeof(ContactGroupCellView));
			this.list_group.ItemTapped += (sender, e) =>
			{
				ApiContactGroup contactGroup=e.Item as ApiContactGroup;
				this.Navigation.PushAsync(new GroupDetail(contactGroup));
			};
		}

		private void AddGroup_saveorupdateevent()
		{
			viewmodel.GetContactGroup();
		}

		private void Viewmodel_RefreshDataEvent()
		{
			// Each result code listed here maps to its own warning toast; a code not listed
			// produces no feedback.
			if (this.viewmodel.resultFlag == (int)ErrorCode.success)
			{
				// An empty result leaves whatever the list already shows.
				if (this.viewmodel.listContactGroup.Count != 0)
				{
					this.list_group.ItemsSource = this.viewmodel.listContactGroup;
				}
			}
			else if (this.viewmodel.resultFlag == (int)ErrorCode.unauthorized)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "用户未登录或授权过期");
			else if (this.viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "网络超时");
			else if (this.viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "网络异常");
			else if (this.viewmodel.resultFlag == (int)ErrorCode.General_Exception)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "数据获取异常");
		}

		private void groupupdatehandler()
		{
			ObservableCollection<NavEntity> groupItems = new ObservableCollection<NavEntity>();
			foreach (dbContactGroup dbcontactgroup in App.Database.GetContactGroup())
			{
				// Builds one entry per local group, labelled with its name and local member count,
				// so a group "Family" with three detail rows becomes "Family(3)"; the row itself
				// is kept in Tag.
				string memberCount = App.Database.GetContactGroupDetail(dbcontactgroup.Id).Count.ToString();
                NavEntity navEntity = new NavEntity("gj_duoyong_icon", dbcontactgroup.group_name + "(" + memberCount + ")", "left_liebiao");
                navEntity.Tag=dbcontactgroup;
                groupItems.Add(navEntity);
			}
			this.list_group.ItemsSource = groupItems;
		}

		protected override void OnAppearing()
		{
			// Runs on each appearance, so the list is fetched again after returning from the add
			// or detail page.
			viewmodel.GetContactGroup();
		}

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			// The toast title is "操作 " plus the lowercased type name, and the toast is shown for
			// one second.
			await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1.0), null);
		}
	}
}
