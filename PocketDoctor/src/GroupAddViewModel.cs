/*
 * Backs the screen that builds a contact group. It loads every locally stored contact as a
 * selectable row, then sends the finished group to the server through a Refit client.
 */
using Acr.UserDialogs;
using Ralnerex.Framework;
using Refit;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace PocketDoctor
{
    /// <summary>
    /// 建组操作
    /// </summary>
    public class GroupAddViewModel
    {
        private ObservableCollection<NewContactEntity> contacts;
        public ObservableCollection<NewContactEntity> Contacts
        {
            get
            {
                return contacts;
            }

            set
            {
                contacts = value;
            }
        }

        /// <summary>
        /// Each view model gets its own Refit client, built over a fresh HttpClient from AppGlobal.
        /// </summary>
        private IContactListApi contactListApi = RestService.For<IContactListApi>(AppGlobal.GetHttpclient());

        public GroupAddViewModel()
        {
            Contacts = new ObservableCollection<NewContactEntity>();
            foreach (var item in App.Database.GetContacts())
            {
                // Every row starts with isChecked "+", the same value for all contacts before the
                // user picks any.
                Contacts.Add(new NewContactEntity(item) { isChecked = "+" });
            }
        }
        /// <summary>
        /// 通过API接口保存联系人组
        /// </summary>
        public async void SaveOrUpdateContact(ApiContactGroup entity)
        {
            using (var dialog = UserDialogs.Instance.Loading("加载中"))
            {
                // The loading dialog stays visible until the request finishes and the using block
                // disposes it. Because the method is async void, callers cannot await it or catch
                // its exceptions.
                var result = await contactListApi.SaveContactGroup(entity, AppGlobal.Token);
            }
        }
    }
}
