/*
 * Page for editing a contact group. It lists each stored contact with a usable member id, marks
 * current members "√" and the rest "+", lets the user toggle marks by tapping, and filters by name
 * or pinyin prefix. Every view shows the same NewContactEntity objects held in list_contats, so
 * marks made under a filter are kept when the filter changes. Saving writes the group name locally
 * and sends the checked contacts through the view model; on success it raises saveorupdateevent
 * and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Ralnerex.Framework;
using Toasts.Forms.Plugin.Abstractions;

namespace PocketDoctor
{	
	public partial class GroupEdit : ContentPage
	{

		private ContactViewModel viewmodel;
		private ApiContactGroup TagContactGroup;
		private ApiContactGroup SavedContactGroup;
		/// <summary>
		/// After construction this is the same list object as the edited group's Members, so
		/// clearing and refilling it in SaveContactGroup also changes that group.
		/// </summary>
		private List<ApiContactGroupMember> listContactMembers;
		private List<NewContactEntity> list_contats;
		private dbUserInfo userInfo;
		private List<dbUserInfo> listUserInfo;

		ToolbarItem tool_save;

		/// <summary>
		/// Raised with the saved group after the view model reports success; a handler must be
		/// attached before saving, because the event is invoked without a null check.
		/// </summary>
		public delegate void saveorupdatedelegate (ApiContactGroup entity);
		public event saveorupdatedelegate saveorupdateevent;

		public GroupEdit ()
		{
			InitializeComponent ();
		}

		public GroupEdit (ApiContactGroup entity) : this ()
		{
			this.Title = entity.Name;
			viewmodel = new ContactViewModel ();
			viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
			this.TagContactGroup = new ApiContactGroup ();
			listContactMembers = new List<ApiContactGroupMember> ();

			listUserInfo = App.Database.GetUserInfo ();
			// Expects at least one stored user row; an empty list throws here.
			userInfo = listUserInfo [0];

			group_name.Text = entity.Name;
			TagContactGroup = entity;
			listContactMembers = entity.Members;

			tool_save = new ToolbarItem {
				Text = "保存",
				Command = new Command (c => SaveContactGroup ())
			};
			this.ToolbarItems.Add (tool_save);

			group_search.TextChanged += Group_search_TextChanged;

			listviewContact.ItemTemplate = new DataTemplate (typeof(AddContactCellView));
			// Tapping flips the item's mark between "+" and "√"; only these marks decide
			// membership when saving.
			listviewContact.ItemTapped += (sender, args) => {
				var selectItem = (NewContactEntity)args.Item;
				if (selectItem.isChecked == "+") {
					selectItem.isChecked = "√";
				} else {
					selectItem.isChecked = "+";
				}
			};
			initData ();

		}

		void Viewmodel_RefreshDataEvent ()
		{
			if (Navigation.NavigationStack.Count > 0) {
				Navigation.PopAsync ();
			}
		}
	
		private void initData ()
		{
			App.Database.GetContactGroupDetail (TagContactGroup.Id);
			// Contacts whose member id is "0" are dropped here, and null or empty ids are skipped
			// in the loop below.
			List<Ralnerex.Framework.dbContacts> listContact = App.Database.GetContacts ().Where (p => p.MemberId != "0").ToList ();


			list_contats = new List<NewContactEntity> ();

			foreach (var item in listContact) {
				if (!string.IsNullOrEmpty (item.MemberId)) {
					var tagContact = listContactMembers.Where (c => c.MemberId == item.MemberId).ToList ();
					if (tagContact.Count > 0) {
						list_contats.Add (new NewContactEntity (item){ isChecked = "√" });
					} else {
						list_contats.Add (new NewContactEntity (item){ isChecked = "+" });
					}
				}
			}
			viewmodel.Contacts = new System.Collections.ObjectModel.ObservableCollection<NewContactEntity> (list_contats);

			viewmodel.Contacts.Clear ();
			foreach (var item in list_contats) {
				viewmodel.Contacts.Add (item);
			}


			listviewContact.ItemsSource = viewmodel.Contacts;

		}

		private void Group_search_TextChanged (object sender, TextChangedEventArgs e)
		{
			var txt = group_search.Text;
			// Matching is a prefix test of the untrimmed input against Name or PY, so typing "zh"
			// keeps a contact whose PY starts with "zh"; empty or whitespace-only input restores
			// the full list.
			if (!string.IsNullOrEmpty (txt) && txt.Trim ().Length > 0) {
				
				var listSearchs = new List<NewContactEntity>();
				foreach (var item in list_contats) {
					if (item.Name.IndexOf (txt) == 0 || item.PY.IndexOf(txt) == 0) {
						listSearchs.Add (item);
					}
				}
				viewmodel.Contacts = new System.Collections.ObjectModel.ObservableCollection<NewContactEntity> (listSearchs);
				listviewContact.ItemsSource = viewmodel.Contacts;
			} else {
				viewmodel.Contacts = new System.Collections.ObjectModel.ObservableCollection<NewContactEntity> (list_contats);
				listviewContact.ItemsSource = viewmodel.Contacts;
			}
			
		}

		private async void SaveContactGroup ()
		{
			this.listContactMembers.Clear ();
			this.SavedContactGroup = new ApiContactGroup ();

			// Every contact marked "√" becomes a member, including contacts hidden by the current
			// search filter.
			var tagContacts = list_contats.Where (d => d.isChecked == "√").ToList ();
			foreach (var item in tagContacts) {
				listContactMembers.Add (item.ParseToApi (this.TagContactGroup));
			}

			SavedContactGroup.Id = this.TagContactGroup.Id;
			SavedContactGroup.MemberId = this.TagContactGroup.MemberId;
			SavedContactGroup.Name = group_name.Text;
			SavedContactGroup.Icon = "lxr_qunzu_lvse_icon.png";
			SavedContactGroup.QunDesc = "";
			SavedContactGroup.CreateDate = DateTime.Now;
			SavedContactGroup.Status = 1;
			SavedContactGroup.Members = this.listContactMembers;

			// save groupname
			var dbGroup = new dbContactGroup ();
			dbGroup.group_name = group_name.Text.Trim ();

			this.viewmodel.currentGroupName = SavedContactGroup.Name;

			App.Database.SaveContactGroup (dbGroup);


			// On failure the page stays open and an error toast is shown.
			if (await viewmodel.SaveOrUpdateContact (SavedContactGroup)) {
				saveorupdateevent (SavedContactGroup);
				Navigation.PopAsync ();

			} else {
				ShowToast (ToastNotificationType.Error, "编辑失败");
			}
		}

		private async void ShowToast (ToastNotificationType type, string msg)
		{
			await DependencyService.Get<IToastNotificator> ().Notify (type, @"操作 " + type.ToString ().ToLower (), msg, TimeSpan.FromSeconds (1.0));
		}

	}
}
