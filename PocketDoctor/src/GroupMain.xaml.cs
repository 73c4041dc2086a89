using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Ralnerex.Framework;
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
			this.BindingContext = (object)this.viewmodel;
			this.viewmodel.RefreshDataEvent += new ContactViewModel.RefreshDataDelegate(this.Viewmodel_RefreshDataEvent);
			GroupMain groupMain = this;
			ToolbarItem toolbarItem = new ToolbarItem();
			toolbarItem.Text = "新建";
			toolbarItem.Command = (ICommand)new Xamarin.Forms.Command((Action)(() => this.Navigation.PushAsync((Page)new GroupAdd())));
			groupMain.tool_new = toolbarItem;
			this.ToolbarItems.Add(this.tool_new);
			this.list_group.ItemTemplate = new DataTemplate(typeof(ContactGroupCellView));
			this.list_group.ItemTapped += (EventHandler<ItemTappedEventArgs>)((sender, e) =>
			{
				ApiContactGroup contactGroup=e.Item as ApiContactGroup;
				this.Navigation.PushAsync(new GroupDetail(contactGroup));
			});
		}

		private void AddGroup_saveorupdateevent()
		{
			viewmodel.GetContactGroup();
		}

		private void Viewmodel_RefreshDataEvent()
		{
			if (this.viewmodel.resultFlag == 0)
			{
				if (this.viewmodel.listContactGroup.Count != 0)
				{
					this.list_group.ItemsSource = (IEnumerable)this.viewmodel.listContactGroup;
				}
			}
			else if (this.viewmodel.resultFlag == 1)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "用户未登录或授权过期");
			else if (this.viewmodel.resultFlag == 2)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "网络超时");
			else if (this.viewmodel.resultFlag == 3)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "网络异常");
			else if (this.viewmodel.resultFlag == 4)
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "数据获取异常");
		}

		private void groupupdatehandler()
		{
			ObservableCollection<NavEntity> observableCollection = new ObservableCollection<NavEntity>();
			foreach (dbContactGroup dbcontactgroup in App.Database.GetContactGroup())
			{
				string str = App.Database.GetContactGroupDetail(dbcontactgroup.Id).Count.ToString();
                ObservableCollection<NavEntity> collection = observableCollection;
                NavEntity navEntity = new NavEntity("gj_duoyong_icon", dbcontactgroup.group_name + "(" + str + ")", "left_liebiao");
                navEntity.Tag=(object)dbcontactgroup;
                collection.Add(navEntity);
			}
			this.list_group.ItemsSource = (IEnumerable)observableCollection;
		}

		protected override void OnAppearing()
		{
			viewmodel.GetContactGroup();
		}

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1.0), (object)null);
		}
	}
}
