/*
 * Drives a contacts screen that shows contact categories, favourite contacts and an as-you-type
 * search over the local contact database. Its view model supplies the data and raises
 * RefreshDataEvent and ButtonChanged; the page reacts by binding lists and sizing them, or by
 * building dial and SMS choices. The sync toolbar command checks the network, the token and the
 * stored version, then runs the view model's download steps in a fixed chain before reloading the
 * visible lists. OnAppearing reloads the lists whenever the global login flag is set.
 */
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Toasts.Forms.Plugin.Abstractions;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using XLabs.Platform.Services;
using Refit;
using System.Linq;
using System.Collections.ObjectModel;

using Ralnerex.Core;

namespace PocketDoctor
{
    public partial class ContactsPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and used as the binding context; every list refresh and
        /// action request comes back through its two events.
        /// </summary>
        ContactViewModel viewmodel;

        readonly IDevice device = Resolver.Resolve<IDevice>();

        ToolbarItem tool_sync;

        string currentVersion;

        /// <summary>
        /// Starts empty and is replaced by AppGlobal's lists on each phone request, so it holds
        /// whatever the last sync left there.
        /// </summary>
        List<dbContactsSupInfo> list_Supinfo;

        List<dbContactsSup> list_Sup;




        /// <summary>
        /// Rebuilt from scratch on every search keystroke and bound to the search list.
        /// </summary>
        ObservableCollection<NewContactEntity> search_result  ;


        public ContactsPage()
        {
            InitializeComponent();
            Title = "联系人";


            viewmodel = new ContactViewModel("species");


            BindingContext = viewmodel;


            // Both handlers are attached before any load runs, so the first refresh raised by the
            // view model is not missed.
            viewmodel.RefreshDataEvent += Viewmodel_RefreshDataEvent;
            viewmodel.ButtonChanged += Viewmodel_ButtonChanged;


            list_Supinfo = new List<dbContactsSupInfo>();
            list_Sup = new List<dbContactsSup>();

            // Stays hidden until a species refresh returns at least one category.
            layoutCommon.IsVisible = false;
            tool_sync = new ToolbarItem();
            tool_sync.Text = "同步";

            // The checks run cheapest first: no network or no token ends the command early, and an
            // unchanged contact version skips the download entirely.
            tool_sync.Command = new Command(async c =>
            {

                bool isnetOk = AppGlobal.IsContectedNet;
               
                if (!isnetOk)
                {
                    ShowToast(ToastNotificationType.Error, "网络未连接,请设置网络");
                    return;
                }

                var token = AppGlobal.Token;
                if (string.IsNullOrEmpty(token))
                {
                    ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
                    await Navigation.PushAsync(new LoginPage());
                    return;
                }

                bool isSame = await viewmodel.CampareContactVersion();
                if (isSame)
                {
                    ShowToast(ToastNotificationType.Info, "联系人版本已是最新");
                    return;
                }

                // Local data is cleared before downloading, so a failed or cancelled sync leaves
                // the lists empty rather than half old and half new.
                viewmodel.ClearAllData();


                var configCancel = new CancellationTokenSource();
                IProgressDialog loading = UserDialogs.Instance.Loading("同步中", null, null, true, MaskType.Black);
                // Cancel only sets the token; the view model calls do not receive it, so
                // cancellation is noticed between steps, after the running step has finished.
                loading.SetCancel(configCancel.Cancel, "Cancel");
                bool synced = false;

                try
                {
                    // Each download runs only if the previous one returned true and no cancel was
                    // requested; the version step runs last, and only after the five data steps.
                    if (await viewmodel.GetContacts() && !configCancel.IsCancellationRequested)
                    {
                        if (await viewmodel.GetCommonContacts() && !configCancel.IsCancellationRequested)
                        {
                            if (await viewmodel.GetContactsSpecies() && !configCancel.IsCancellationRequested)
                            {
                                if (await viewmodel.GetContactsSup() && !configCancel.IsCancellationRequested)
                                {
                                    if (await viewmodel.GetContactsSupInfo() && !configCancel.IsCancellationRequested)
                                    {
                                        if (await viewmodel.GetContactsVersion())
                                        {
                                            synced = true;
                                            loading.Hide();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    loading.Hide();

                }

                // A cancelled sync discards whatever was downloaded; any other outcome, success or
                // failure, reloads the category and favourite lists from the view model.
                if (configCancel.IsCancellationRequested)
                {
                    configCancel.Cancel();
                    loading.Hide();
                    viewmodel.ClearAllData();
                }
                else
                {
                    loading.Hide();
                    if (!synced)
                    {
                        ShowToast(ToastNotificationType.Error, "同步失败");
                    }
                    viewmodel.InitContactsSpecies();
                    viewmodel.InitCommonContact();
                }
            });

            ToolbarItems.Add(tool_sync);

            searchBar.TextChanged += SearchBar_TextChanged;

            // A zero height keeps the search list collapsed until a search produces rows.
            listSearchContact.HeightRequest = 0;
            listClassify.ItemTemplate = new DataTemplate(typeof(ContactSpeciesCellView));
            listClassify.ItemTapped += ListClassify_ItemTapped;
            listAttention.ItemTemplate = new DataTemplate(typeof(ContactCellView));
            listAttention.ItemTapped += ListAttention_ItemTapped;
            listSearchContact.ItemTapped += ListSearchContact_ItemTapped;
        }

        void ClearData_Clicked(object sender, EventArgs e)
        {
            viewmodel.ClearAllData();
        }



        /// <summary>
        /// Scans every local contact on each keystroke and matches the keyword as a substring of
        /// name or PY first, then of the number.
        /// </summary>
        void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            var keyword = searchBar.Text;
            search_result = new ObservableCollection<NewContactEntity>();

            var source = new ObservableCollection<dbContacts>(App.Database.GetContacts().ToList());

            int matchCount = 0;

            if (keyword != null && keyword.Length > 0)
            {
                foreach (dbContacts contact in source)
                {
                    if (contact.Spe_Id.Equals("2") && string.IsNullOrEmpty(contact.Number))
                    {
                        continue;
                    }
                    if (contact.Spe_Id.Equals("1") && string.IsNullOrEmpty(contact.Number))
                    {
                        continue;
                    }
                    // Contacts lacking a name, PY or number are never shown as search hits.
                    if (string.IsNullOrEmpty(contact.Name) || string.IsNullOrEmpty(contact.PY) || string.IsNullOrEmpty(contact.Number))
                    {
                        continue;
                    }

                    if (contact.Name.Contains(keyword) || contact.PY.Contains(keyword))
                    {
                        // The template follows the kind of the latest match: a name or PY hit
                        // selects the first cell view, a number-only hit the second.
                        listSearchContact.ItemTemplate = new DataTemplate(typeof(ContactSearchCellView1));
                        matchCount++;
                        search_result.Add(new NewContactEntity(contact));
                    }
                    else if (contact.Number.Contains(keyword))
                    {

                        listSearchContact.ItemTemplate = new DataTemplate(typeof(ContactSearchCellView2));
                        search_result.Add(new NewContactEntity(contact));
                        matchCount++;

                    }
                    // The check comes after adding, so the scan stops at the 21st match and
                    // appends one placeholder row, giving at most 22 rows.
                    if (matchCount > 20)
                    {
                        search_result.Add(new NewContactEntity() { Name = "......", Number = "......" });
                        break;
                    }
                }
            }
            else
            {
                search_result.Clear();
            }

            // Each row is 45 units tall: three matches give a height of 135, a full result with
            // the placeholder gives 990, and an empty keyword gives 0.
            listSearchContact.HeightRequest = search_result.Count * 45;
            listSearchContact.ItemsSource = search_result;
        }

        void ListSearchContact_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The placeholder row added by the search is recognised by its name and opens nothing;
            // other rows open the detail page, and the selection is cleared in both cases.
            var item = e.Item as NewContactEntity;
            if (item.Name.Equals("......"))
            {
                listSearchContact.SelectedItem = null;
            }
            else
            {
                Navigation.PushAsync(new ContactDetailPage(item));
                listSearchContact.SelectedItem = null;
            }
        }



        /// <summary>
        /// Handles the view model's action requests: "phone" builds a deduplicated list of numbers
        /// to dial, and "message" offers the contact's main number for SMS.
        /// </summary>
        async void Viewmodel_ButtonChanged(string stype, NewContactEntity entity)
        {
            if (stype == "phone")
            {
                var list_phone = new List<string>();
                list_Sup = AppGlobal.list_sup;

                list_Supinfo = AppGlobal.list_supinfo;
                list_phone.Add(entity.Number);

                // Only supplementary fields defined for the contact's species are examined, and
                // each field's values are taken from this contact's entries.
                var items = list_Sup.Where(i => i.Spe_Id == entity.Spe_Id).ToList<dbContactsSup>();
                if (items != null)
                {
                    foreach (dbContactsSup con in items)
                    {
                        var items_supinfo = list_Supinfo.Where(i => i.Con_Id == entity.Id && i.Para_Id == con.Para_Id).ToList<dbContactsSupInfo>();
                        if (items_supinfo == null || items_supinfo.Count() == 0)
                        {
                            continue;
                        }
                        foreach (dbContactsSupInfo item in items_supinfo)
                        {
                            switch (item.Para_Id)
                            {
                                // For these ids the number dialled is the value stored under the
                                // next id, so an entry with Para_Id 501 contributes the value of
                                // the contact's 502 entry.
                                case 201:
                                case 501:
                                case 503:
                                case 505:
                                case 507:
                                    var result = list_Supinfo.FirstOrDefault(c => c.Con_Id == entity.Id && c.Para_Id == item.Para_Id + 1);
                                    if (result != null && !list_phone.Contains(result.Para_Value))
                                    {
                                        list_phone.Add(result.Para_Value);
                                    }
                                    break;
                                // These ids are read through their lower partner in the case
                                // above, so they add nothing on their own.
                                case 202:
                                case 502:
                                case 504:
                                case 506:
                                case 508:
                                    break;
                                default:
                                    if (!list_phone.Contains(item.Para_Value))
                                    {
                                        list_phone.Add(item.Para_Value);
                                    }
                                    break;
                            }
                        }
                    }
                }

                var syslist_phone = new List<string>();
                // Numbers found in the device address book under the same name are appended after
                // the app's own numbers, without repeats: app numbers {A, B} and device numbers
                // {B, C} give {A, B, C}.
                syslist_phone = DependencyService.Get<ISystemContact>().GetPhoneByName(entity.Name);
                foreach (string str in list_phone)
                {
                    if (syslist_phone.Contains(str))
                    {
                        syslist_phone.Remove(str);
                    }
                }
                foreach (string str in syslist_phone)
                {
                    list_phone.Add(str);
                }


                var config = new ActionSheetConfig();
                foreach (string str in list_phone)
                {
                    // The foreach variable is fresh on each iteration, so each action sheet entry
                    // dials its own number.
                    config.Add(str, () => device.PhoneService.DialNumber(str));
                }

                config.SetCancel("取消", null);
                UserDialogs.Instance.ActionSheet(config);

            }
            else if (stype == "message")
            {
                var actiones = new string[]{
                   entity.Number
                };
                
                // Only the contact's primary number is offered; the SMS is sent with an empty
                // body, and only when that exact entry is chosen.
                string action = await DisplayActionSheet("发送", "取消", null, actiones);
                if (action != null)
                {
                    if (action == actiones[0])
                    {
                        DependencyService.Get<ISystemSms>().SendSms(actiones[0], "");
                    }
                }
            

            }


        }

        /// <summary>
        /// Opens a category only when a non-empty "contactVer" value is stored in local settings;
        /// otherwise it shows an info toast.
        /// </summary>
        async void ListClassify_ItemTapped(object sender, ItemTappedEventArgs e)
        {
             currentVersion = Acr.Settings.Settings.Local.Get<string>("contactVer", null);
            if (!string.IsNullOrEmpty(currentVersion))
            {
                ContactSpeciesEntity item = e.Item as ContactSpeciesEntity;
                await Navigation.PushAsync(new ContactsDividePage(item));
            }
            else
            {
                ShowToast(ToastNotificationType.Info, "请先同步联系人");
            }
        }

        async void ListAttention_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            NewContactEntity item = e.Item as NewContactEntity;
            await Navigation.PushAsync(new ContactDetailPage(item));
            listAttention.SelectedItem = null;
        }

        /// <summary>
        /// The view model sets currentRefresh and resultFlag before raising this event; a
        /// successful load binds the matching list, and error codes turn into toasts.
        /// </summary>
        void Viewmodel_RefreshDataEvent()
        {
            if (viewmodel.currentRefresh.Equals("species"))
            {
                if (viewmodel.resultFlag == (int)ErrorCode.success)
                {
                    // An empty result is bound without changing the list height or making
                    // layoutCommon visible.
                    if (viewmodel.contact_species.Count == 0)
                    {
                        listClassify.ItemsSource = viewmodel.contact_species;
                    }
                    else
                    {
                        layoutCommon.IsVisible = true;
                        // Height is 45 units per row, so four categories give 180.
                        listClassify.HeightRequest = viewmodel.contact_species.Count * 45;
                        listClassify.ItemsSource = viewmodel.contact_species;
                    }
                }
            }
            else if (viewmodel.currentRefresh.Equals("common"))
            {
                if (viewmodel.resultFlag == (int)ErrorCode.success)
                {
                    if (viewmodel.contact_favor.Count == 0)
                    {
                        listAttention.ItemsSource = viewmodel.contact_favor;
                    }
                    else
                    {
                        listAttention.HeightRequest = viewmodel.contact_favor.Count * 45;
                        listAttention.ItemsSource = viewmodel.contact_favor;
                    }
                }
            }

            if (viewmodel.currentRefresh.Equals("common") || viewmodel.currentRefresh.Equals("species"))
            {
                // An unauthorized result also clears the global login flag, which stops
                // OnAppearing from reloading until the user logs in again.
                if (viewmodel.resultFlag == (int)ErrorCode.unauthorized)
                {
                    ShowToast(ToastNotificationType.Warning, "用户未登录或授权过期");
                    AppGlobal.LoginStatus = false;
                    Navigation.PushAsync(new LoginPage());

                }
                else if (viewmodel.resultFlag == (int)ErrorCode.GatewayTimeout)
                {
                    ShowToast(ToastNotificationType.Warning, "网络超时");

                }
                else if (viewmodel.resultFlag == (int)ErrorCode.Other_Exception)
                {
                    ShowToast(ToastNotificationType.Warning, "网络异常");

                }
                else if (viewmodel.resultFlag == (int)ErrorCode.General_Exception)
                {
                    ShowToast(ToastNotificationType.Warning, "数据获取异常");
                }
            }

        }


        /// <summary>
        /// The reload starts without being awaited, so base.OnAppearing runs while the data is
        /// still loading.
        /// </summary>
        protected override void OnAppearing()
        {
            if (AppGlobal.LoginStatus)
            {
                initAgainView();
            }
            base.OnAppearing();

        }
        async void initAgainView()
        {

            // Awaiting in turn makes the category load finish before the favourites load starts.
            await viewmodel.InitContactsSpecies();
            await viewmodel.InitCommonContact();

        }



        async void ShowToast(ToastNotificationType type, string msg)
        {
            // The toast title joins a fixed prefix with the lower-cased type name (Error gives
            // "error") and stays up for one second.
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }

        delegate void UserDialogCancel();
    }
}
