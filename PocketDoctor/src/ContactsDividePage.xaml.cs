/*
 * Shows one group's contacts in a grouped list and lets the user call or text them. The
 * constructor creates a ContactViewModel, hooks its refresh and button events, and asks it to load
 * the group; each refresh then rebinds the list. A phone button merges three sources into a
 * dialing action sheet: the contact's own number, matching AppGlobal supplementary values and
 * address-book numbers for the same name. A message button offers only the contact's own number.
 */
using Acr.UserDialogs;
using Ralnerex.Core;
using Ralnerex.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace PocketDoctor
{
    public partial class ContactsDividePage : ContentPage
    {
        private ContactViewModel viewmodel;
        private List<dbContactsSupInfo> list_Supinfo;
        private List<dbContactsSup> list_Sup;
        IDevice device = Resolver.Resolve<IDevice>();
        public ContactsDividePage()
        {
            InitializeComponent();
            listContacts.IsGroupingEnabled = true;
            listContacts.HasUnevenRows = true;
        }
        /// <summary>
        /// Chaining to the parameterless constructor runs InitializeComponent and the grouping
        /// setup before the view model exists. Both events are hooked before initData, so a refresh
        /// raised while loading is still handled.
        /// </summary>
        public ContactsDividePage(ContactSpeciesEntity entity) : this()
        {
            Title = entity.Spe_Name;
            viewmodel = new ContactViewModel("contact");
            BindingContext = viewmodel;

            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            viewmodel.ButtonChanged += Viewmodel_ButtonChanged;

            list_Supinfo = new List<dbContactsSupInfo>();
            list_Sup = new List<dbContactsSup>();

            initData(entity);
        }
        async void initData(ContactSpeciesEntity entity)
        {
            viewmodel.InitContactsDivide(entity);
        }

        async void Viewmodel_ButtonChanged(string stype, NewContactEntity entity)
        {
            if (stype == "phone")
            {
                var phones = new List<string>();
                list_Sup = AppGlobal.list_sup;
                list_Supinfo = AppGlobal.list_supinfo;

                phones.Add(entity.Number);

                // Only supplementary definitions with the contact's Spe_Id are walked; for each
                // one, this contact's info rows with the same Para_Id supply the extra values.
                var list = list_Sup.Where(c => c.Spe_Id == entity.Spe_Id).ToList();
                if (list != null)
                {
                    foreach (var con in list)
                    {
                        var temp = list_Supinfo.Where(c => c.Con_Id == entity.Id && c.Para_Id == con.Para_Id).ToList();
                        if (temp != null && temp.Count > 0)
                        {
                            foreach (var item in temp)
                            {
                                // For ids 201, 501, 503, 505 and 507, the number comes from the
                                // contact's row whose Para_Id is one higher, so 501 reads 502.
                                // Those higher ids add nothing themselves, so each pair gives at
                                // most one entry. Any other id adds its own value unless it is
                                // already listed.
                                switch (item.Para_Id)
                                {
                                    case 201:
                                    case 501:
                                    case 503:
                                    case 505:
                                    case 507:
                                        {
                                            var temp_next = list_Supinfo.FirstOrDefault(c => c.Con_Id == entity.Id && c.Para_Id == item.Para_Id + 1);

                                            if(temp_next != null && !phones.Contains(temp_next.Para_Value))
                                            {
                                                phones.Add(temp_next.Para_Value);
                                            }
                                        }
                                        break;
                                    case 202:
                                        break;
                                    case 502:
                                        break;
                                    case 504:
                                        break;
                                    case 506:
                                        break;
                                    case 508:
                                        break;
                                    default:
                                        if (!phones.Contains(item.Para_Value))
                                        {
                                            phones.Add(item.Para_Value);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                var systemPhones = new List<string>();

                // Address-book numbers for the same name are merged last. One matching entry is
                // removed for each number already gathered, then whatever remains is appended
                // after the app's own numbers.
                systemPhones = DependencyService.Get<ISystemContact>().GetPhoneByName(entity.Name);
                foreach (var item in phones)
                {
                    if (systemPhones.Contains(item))
                    {
                        systemPhones.Remove(item);
                    }
                }

                foreach (var item in systemPhones)
                {
                    phones.Add(item);
                }

                var config = new ActionSheetConfig();
                foreach (var str in phones)
                {
                    // Each foreach iteration captures its own str, so every sheet entry dials the
                    // number it shows.
                    config.Add(str, () => device.PhoneService.DialNumber(str));
                }
                config.SetCancel("取消");

                UserDialogs.Instance.ActionSheet(config);
            }
            else if (stype == "message")
            {
                string[] phones = new string[] { entity.Number };

                // SendSms runs only when the user picks the number itself, not when they cancel or
                // dismiss the sheet.
                var result = await DisplayActionSheet("发送", "取消", null, phones);
                if (result != null && result == phones[0])
                {
                    DependencyService.Get<ISystemSms>().SendSms(phones[0], "");
                }
            }
        }
        private void Viewmodel_RefreshDataEvent()
        {
            initListView();
        }
        void initListView()
        {
            // Runs on every RefreshDataEvent. It binds the list to the view model's
            // ContactsGrouped collection and uses each group's Key as its header text.
            listContacts.SetBinding(ListView.ItemsSourceProperty, "ContactsGrouped");
            listContacts.GroupDisplayBinding = new Binding("Key");
            // WinPhone keeps the default group header; other platforms use HeaderCell.
            if (Device.OS != TargetPlatform.WinPhone)
            {
                listContacts.GroupHeaderTemplate = new DataTemplate(typeof(HeaderCell));
            }
            listContacts.ItemTemplate = new DataTemplate(typeof(ContactCellView));
            // A tap opens the contact's detail page and clears the selection so the same row can
            // be tapped again. It then posts a usage log carrying the contact's name.
            listContacts.ItemTapped += async (object sender, ItemTappedEventArgs e) => {
                var contact_temp = e.Item as NewContactEntity;
                await Navigation.PushAsync(new ContactDetailPage(contact_temp));
                listContacts.SelectedItem = null;

                await viewmodel.applicationService.PostModuleUseLog("联系人", "点击联系人", contact_temp.Name,"");
            };
        }
    }
}
