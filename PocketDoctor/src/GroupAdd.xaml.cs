/*
 * Builds a new contact group from a checklist of local contacts and saves it through
 * ContactViewModel. The constructor loads the first stored user and the contacts, and initData
 * fills the list. Tapping a contact toggles its isChecked marker between "+" and "√", and the
 * search box filters the same entity objects, so the marks survive filtering. SaveGroup turns
 * checked entities into group members and rejects a name already in the local group table. On a
 * successful remote save it records the name locally and leaves the page, and
 * _viewmodel_RefreshDataEvent also records the group and closes the page when the view model
 * signals.
 */
using Ralnerex.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PocketDoctor
{
	public partial class GroupAdd : ContentPage
	{
		private ContactViewModel _viewmodel;
		/// <summary>
		/// Raised from _viewmodel_RefreshDataEvent just before the page is popped, so the opener
		/// can reload its data.
		/// </summary>
		public event GroupAdd.saveorupdatedelegate saveorupdateevent;
		private ApiContactGroup editData;
		private ApiContactGroup TagContactGroup;
		private List<NewContactEntity> list_contatsentity;
		private List<dbContacts> list_alldbcontacts;
		private List<dbUserInfo> listUserInfo;
		private dbUserInfo userInfo;
		private ApiContactGroup apiContactGroup;
		private List<ApiContactGroupMember> listContactMember;

		public delegate void saveorupdatedelegate();
		public GroupAdd()
		{

			InitializeComponent();

			ToolbarItem toolbarItem = new Xamarin.Forms.ToolbarItem();
			toolbarItem.Name = "保存";
			// Only a non-empty name reaches SaveGroup; otherwise an alert is shown and nothing is
			// saved.
			toolbarItem.Command = new Xamarin.Forms.Command(async c =>
			{
				if (!string.IsNullOrEmpty(ent_name.Text))
					SaveGroup();
				else
					await DisplayAlert("选择", "请输入群组名！", "取消");
			});
			ToolbarItems.Add(toolbarItem);
			
			this._viewmodel = new ContactViewModel("cantactadd");
			this.BindingContext = this._viewmodel;
			this._viewmodel.RefreshDataEvent += new ContactViewModel.RefreshDataDelegate(_viewmodel_RefreshDataEvent);
			this.TagContactGroup = new ApiContactGroup();
			this.userInfo = new dbUserInfo();
			this.listUserInfo = new List<dbUserInfo>();
			this.listUserInfo = App.Database.GetUserInfo();
			this.list_contatsentity = new List<NewContactEntity>();
			this.list_alldbcontacts = new List<dbContacts>();
			// Takes the first stored user row as the current user; the table must hold at least
			// one row or the indexing throws.
			this.userInfo = this.listUserInfo[0];
			this.ent_search.TextChanged += new EventHandler<TextChangedEventArgs>(searchContact);
			this.apiContactGroup = new ApiContactGroup();
			this.listContactMember = new List<ApiContactGroupMember>();
			this.initData();
		}

		private async void SaveGroup()
		{
			bool isNewName = true;
			
			// Members are rebuilt from scratch on each save, so pressing save again does not
			// duplicate them.
			listContactMember.Clear();
			List<NewContactEntity> checkedContacts = list_contatsentity.Where(d => d.isChecked == "√").ToList();
			foreach (NewContactEntity item in checkedContacts)
			{
				listContactMember.Add(item.ParseToApi());
			}
				
			this.apiContactGroup.Name = ent_name.Text;
			this.apiContactGroup.Icon = "lxr_qunzu_lvse_icon.png";
			this.apiContactGroup.QunDesc = "";
			this.apiContactGroup.CreateDate = DateTime.Now;
			this.apiContactGroup.Status = 1;
			this.apiContactGroup.Members = listContactMember;
			this.apiContactGroup.MemberId = this.userInfo.MemberId;
			// Does a case-sensitive match of the trimmed entry against local group names. For
			// example, an existing "Team" and the entry " Team " match, so isNewName becomes false
			// and the error toast is shown. An empty table keeps the default true.
			foreach (dbContactGroup dbcontactgroup in App.Database.GetContactGroup())
			{
				if (!dbcontactgroup.group_name.Equals(ent_name.Text.Trim()))
				{
					isNewName = true;
				}
				else
				{
					isNewName = false;
					break;
				}
			}

			if (isNewName == true)
			{
				if (await this._viewmodel.SaveOrUpdateContact(this.apiContactGroup))
				{
					dbContactGroup dbcontactgroup = new dbContactGroup();
					dbcontactgroup.group_name = this.apiContactGroup.Name;
					App.Database.SaveContactGroup(dbcontactgroup);
					await this.Navigation.PopAsync();
				}
				else
					this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Warning, "群组添加失败");
			}
			else
				this.ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType.Error, "群组名已存在");
		}

		private void searchContact(object sender, EventArgs e)
		{
			string keyword = ent_search.Text;
			// Whitespace-only text restores the full list. Otherwise a contact matches when Name
			// or PY starts with the untrimmed keyword, so "zh" matches PY "zhang"; contacts
			// missing either field never match.
			if (keyword != null && keyword.Trim().Length > 0)
			{
				List<NewContactEntity> matchingContacts = new List<NewContactEntity>();
				foreach (NewContactEntity contact in this.list_contatsentity)
				{
					if (!string.IsNullOrEmpty(contact.Name) && !string.IsNullOrEmpty(contact.PY) && (contact.Name.IndexOf(keyword) == 0 || contact.PY.IndexOf(keyword) == 0))
						matchingContacts.Add(contact);
				}
				this.listview1.ItemsSource = matchingContacts;
			}
			else
			{
				this.listview1.ItemsSource = this.list_contatsentity;
			}
		}

		private void initData()
		{
			// Contacts whose MemberId is "0" are left out of the selectable list.
			this.list_alldbcontacts = App.Database.GetContacts().Where(p => p.MemberId != "0").ToList();
			foreach (dbContacts alldbcontacts in this.list_alldbcontacts)
				this.list_contatsentity.Add(new NewContactEntity(alldbcontacts)
				{
					isChecked = "+"
				});
			this.listview1.ItemTemplate = new DataTemplate(typeof(AddContactCellView));
			// The mark is kept on the entity itself, which SaveGroup later reads to pick members.
			this.listview1.ItemTapped += (sender, args) =>
			{
				NewContactEntity newContactEntity = (NewContactEntity)args.Item;
				if (newContactEntity.isChecked == "+")
					newContactEntity.isChecked = "√";
				else
					newContactEntity.isChecked = "+";
			};
			this.listview1.ItemsSource = this.list_contatsentity;
		}

		private void _viewmodel_RefreshDataEvent()
		{
			this.TagContactGroup = this._viewmodel.viewmodel_Group;
			dbContactGroup dbcontactgroup = new dbContactGroup();
			dbcontactgroup.group_name = this.TagContactGroup.Name;
			App.Database.SaveContactGroup(dbcontactgroup);
			if (this.saveorupdateevent != null)
				this.saveorupdateevent();
			this.Navigation.PopAsync();
		}

		private async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
		{
			await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1.0), null);
		}
	}
}
