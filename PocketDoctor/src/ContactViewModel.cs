/*
 * Loads the contact directory and its lookup data from a REST service into App.Database, then
 * builds observable collections for contact pages to bind to. The constructor's type string
 * decides which collections exist, so a page must call the methods that use those collections.
 * Fetch methods reset resultFlag to success and call the service with AppGlobal.Token. On a
 * non-null result they replace the matching local table, and on failure they record the error in
 * resultFlag; some also raise RefreshDataEvent. Display methods read the local store, attach
 * phone, message and info commands that raise ButtonChanged, group contacts by NameSort into
 * ContactsGrouped, and signal the page through RefreshDataEvent.
 */
using ModernHttpClient;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Reactive.Linq;
using Xamarin.Forms;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using System.Threading.Tasks;
using Plugin.Connectivity;
using XLabs.Forms.Mvvm;
namespace PocketDoctor
{
    public class ContactViewModel : ViewModel
    {

        /// <summary>
        /// Set to true by SynchContactInfo after local contact data and the stored version are
        /// cleared; nothing in this class reads it.
        /// </summary>
        public bool IsSynchContacts = false;
        /// <summary>
        /// ButtonChanged is raised by the per-contact commands with "phone", "message" or "info"
        /// and the entity the command was built for.
        /// </summary>
        public delegate void clickdelegate(string type, NewContactEntity  entity);
        public event clickdelegate ButtonChanged;
        public delegate void RefreshDataDelegate();
        /// <summary>
        /// RefreshDataEvent is invoked directly, with no null check, by many methods below, so a
        /// handler must be attached before any of them runs.
        /// </summary>
        public event RefreshDataDelegate RefreshDataEvent;
        public ObservableCollection<NewContactEntity> Contacts { get; set; }
        public ObservableCollection<NewContactEntity> ContactsDisplay { get; set; }
        /// <summary>
        /// Filled by InitContactsDivide and created only in the "contact" constructor branch.
        /// </summary>
        public ObservableCollection<NewContactEntity> contacts_display { get; set; }
        public ObservableCollection<NewContactEntity> contacts_autocomplete { get; set; }
        /// <summary>
        /// Replaced with a new collection on each InitContactSorted call rather than filled in
        /// place.
        /// </summary>
        public ObservableCollection<Grouping<string, NewContactEntity>> ContactsGrouped { get; set; }
        public ObservableCollection<NavEntity> ContactJump { get; set; }
        public ObservableCollection<ContactSpeciesEntity> contact_species { get; set; }
        public ObservableCollection<NewContactEntity> contact_favor { get; set; }
        public ObservableCollection<dbContacts> contact_all { get; set; }
        public Ralnerex.Framework.ApiContactGroup viewmodel_Group;
        private Command<string> _searchCommand;
        private Command<NewContactEntity> _cellSelectedCommand;
        /// <summary>
        /// Set to "species" by InitContactsSpecies and to "common" by InitCommomContactDisplay just
        /// before RefreshDataEvent, so a handler can tell which list changed.
        /// </summary>
        public string currentRefresh = "";
        public string currentGroupName = "";
        private NewContactEntity _selectedItem;
        /// <summary>
        /// Set by CampareContactVersion whenever the server returns a version, whether or not it
        /// matches the stored one.
        /// </summary>
        public string serverVersion = "";
        /// <summary>
        /// ErrorCode of the last call, stored as int; read it together with the bool a method
        /// returns, because some failures leave it at success.
        /// </summary>
        public int resultFlag;
        public ObservableCollection<Ralnerex.Framework.ApiContactGroup> listContactGroup { get; set; }
        /// <summary>
        /// Set to "success" or "failed" by SendMessageToGroup and read by RefreshDataEvent handlers
        /// after that call.
        /// </summary>
        public string MessageStatus = "";
        /// <summary>
        /// Refit generates the IContactListApi implementation over the HttpClient from
        /// AppGlobal.GetHttpclient(); each view model instance builds its own when it is created.
        /// </summary>
        IContactListApi contactListApi = RestService.For<IContactListApi>(AppGlobal.GetHttpclient());

        /// <summary>
        /// Used only by GetContacts; every other call goes through contactListApi.
        /// </summary>
        ContactListApiService contactListApiService = new ContactListApiService();
        public ApplicationService applicationService = new ApplicationService();

        private ObservableCollection<NewContactEntity> contactsAdd;

        public ObservableCollection<NewContactEntity> ContactsAdd
        {
            get { return contactsAdd; }
            set { contactsAdd = value; }
        }
        public ContactViewModel()
        {

        }
        /// <summary>
        /// Each type string prepares a different page: "species", "contact", "contactgroup" or
        /// "cantactadd". Any other value creates only contact_all.
        /// </summary>
        public ContactViewModel(string type)
        {
            contact_all = new ObservableCollection<Ralnerex.Framework.dbContacts>();
            if (type == "species")
            {
                this.contact_species = new ObservableCollection<ContactSpeciesEntity>();
                this.contact_favor = new ObservableCollection<NewContactEntity>();
            }
            else if (type == "contact")
            {
                var contactVersion = Acr.Settings.Settings.Local.Get<string>("contactVer");
                viewmodel_Group = new ApiContactGroup();
                this.Contacts = new ObservableCollection<NewContactEntity>();
                this.ContactsDisplay = new ObservableCollection<NewContactEntity>();
                this.contacts_display = new ObservableCollection<NewContactEntity>();
                this.contacts_autocomplete = new ObservableCollection<NewContactEntity>();
                this.ContactJump = new ObservableCollection<NavEntity>();
                // ContactJump starts with a single entry, the group navigation item.
                this.ContactJump.Add(new NavEntity("lxr_qunzu_icon", "群组", ""));
            }
            else if (type == "contactgroup")
            {
                listContactGroup = new ObservableCollection<ApiContactGroup>();
                // Every stored contact is copied into Contacts before the group list is requested.
                var resultContact = new ObservableCollection<dbContacts>(App.Database.GetContacts());
                this.Contacts = new ObservableCollection<NewContactEntity>();
                foreach (dbContacts tmp in resultContact)
                {
                    Contacts.Add(new NewContactEntity(tmp));
                }
                // GetContactGroup is async void, so the constructor returns before the request
                // finishes; completion shows up only as RefreshDataEvent from its finally block.
                GetContactGroup();
            }
            else if (type == "cantactadd")
            {
                ContactsAdd = new ObservableCollection<NewContactEntity>();
                var oldContent = App.Database.GetContacts();
                // Only contacts whose MemberId is not "0" are offered, each marked isChecked "+".
                foreach (var item in (App.Database.GetContacts()).Where(p => p.MemberId != "0").ToList())
                {
                    ContactsAdd.Add(new NewContactEntity(item) { isChecked = "+" });

                }
                // Contacts and ContactsAdd now refer to the same collection, so a change made
                // through either shows in both.
                Contacts = ContactsAdd;
            }
        }

        /// <summary>
        /// 清空本地数据重新同步数据
        /// </summary>
        public async Task SynchContactInfo()
        {
            ClearAllData();
            IsSynchContacts = true;
        }

        /// <summary>
        /// Deletes all local contact data and the stored directory version together, so the version
        /// can't claim data that is gone.
        /// </summary>
        public void ClearAllData()
        {
            App.Database.clearContactAllData();
            Acr.Settings.Settings.Local.Remove("contactVer");
        }
        /// <summary>
        /// login获取通讯录信息
        /// </summary>
        public async Task<bool> GetContacts()
        {
            // Reset first so that a success leaves no error from an earlier call behind.
            resultFlag = (int)ErrorCode.success;
            bool isFlag = false;
            try
            {
                var result = await contactListApiService.RemoteGetAllContact("1");
                if (result != null && result.Result != null)
                {
                    App.Database.ClearContact();
                    App.Database.SaveAllContact(result.Result);
                    isFlag = true;
                }
                return isFlag;
            }
            catch (ApiException exception)
            {

                // Only Unauthorized and GatewayTimeout change resultFlag. For example, a 500
                // response returns false with resultFlag still success.
                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                // All three handlers in this method raise RefreshDataEvent, so the page hears
                // about every failure.
                RefreshDataEvent();
                return isFlag;
            }
            catch (System.Net.WebException webException)
            {
                // Only ConnectFailure sets Other_Exception; other web failure statuses return
                // false with resultFlag still success.
                if (webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                RefreshDataEvent();
                return isFlag;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                RefreshDataEvent();
                return isFlag;
            }
        }
        /// <summary>
        /// 同步通讯录信息
        /// </summary>
        public async Task<bool> GetContactsSync()
        {
            resultFlag = (int)ErrorCode.success;
            bool isFlag = false;
            try
            {
                var result = await contactListApi.GetAllContact("1", AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    App.Database.ClearContact();
                    foreach (var dbContact in result.Result)
                    {
                        App.Database.SaveContacts(dbContact);
                    }
                    isFlag = true;
                }
                return isFlag;
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                RefreshDataEvent();
                return isFlag;
            }
            catch (System.Net.WebException webException)
            {
                if (webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                RefreshDataEvent();
                return isFlag;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                RefreshDataEvent();
                return isFlag;
            }
        }
        /// <summary>
        ///同步通讯录区域
        /// </summary>
        public async Task<bool> GetContactsSupInfo()
        {
            resultFlag = (int)ErrorCode.success;
            bool isFlag = false;
            try
            {
                var result = await contactListApi.GetContactSupInfos("1", AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    App.Database.ClearContactsSupInfo();
                    App.Database.SaveAllContactsSupInfo(result.Result);
                    isFlag = true;
                }
                return isFlag;
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                RefreshDataEvent();
                return isFlag;
            }
            catch (System.Net.WebException webException)
            {
                if (webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                RefreshDataEvent();
                return isFlag;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return isFlag;
            }
        }
        /// <summary>
        /// 通讯录科室
        /// </summary>
        public async Task<bool> GetContactsSup()
        {
            resultFlag = (int)ErrorCode.success;
            bool isFlag = false;
            try
            {
                var result = await contactListApi.GetContactSups("1", AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    App.Database.ClearContactSup();
                    App.Database.SaveAllContactsSup(result.Result);
                    isFlag = true;

                }
                return isFlag;
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                return isFlag;
            }
            catch (System.Net.WebException webException)
            {
                if (webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return isFlag;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return isFlag;
            }
        }
        /// <summary>
        /// 获取通讯录类别信息
        /// </summary>
        public async Task<bool> GetContactsSpecies()
        {
            bool isFlag = false;
            resultFlag = (int)ErrorCode.success;
            try
            {
                var result = await contactListApi.GetAllContactSpes("1", AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    App.Database.ClearContactSpecies();
                    App.Database.SaveAllContactSpecies(result.Result);
                    isFlag = true;
                }
                return isFlag;
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                return isFlag;
            }
            catch (System.Net.WebException webException)
            {
                if (webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return isFlag;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return isFlag;
            }
        }

        /// <summary>
        /// Builds contact_species from the stored species. "普通员工" is shown with the label "员工",
        /// "部门主任" is skipped, and any name not listed adds nothing. The collection is recreated on
        /// every call.
        /// </summary>
        public async Task InitContactsSpecies()
        {
            resultFlag = (int)ErrorCode.success;
            contact_species = new ObservableCollection<ContactSpeciesEntity>();

            var cores = App.Database.GetContactSpecies();
            foreach (var core in cores)
            {
                if (core.Spe_Name.Equals("普通员工"))
                {
                    contact_species.Add(new ContactSpeciesEntity("lxr_putongyuangong_icon", core.Id, core.Spe_Id, "员工", "left_liebiao"));
                }
                else if (core.Spe_Name.Equals("部门主任"))
                {
                }
                else if (core.Spe_Name.Equals("办公室"))
                {
                    contact_species.Add(new ContactSpeciesEntity("lxr_bangongshi_icon", core.Id, core.Spe_Id, core.Spe_Name, "left_liebiao"));
                }
                else if (core.Spe_Name.Equals("岗位"))
                {
                    contact_species.Add(new ContactSpeciesEntity("lxr_gangwei_icon", core.Id, core.Spe_Id, core.Spe_Name, "left_liebiao"));
                }
                else if (core.Spe_Name.Equals("相关医院"))
                {
                    contact_species.Add(new ContactSpeciesEntity("lxr_xiangguanyiyuan_icon", core.Id, core.Spe_Id, core.Spe_Name, "left_liebiao"));
                }
            }
            currentRefresh = "species";
            // currentRefresh is set before the event so the handler sees "species".
            RefreshDataEvent();
        }
        /// <summary>
        /// 获取通讯录版本信息
        /// </summary>
        public async Task<bool> GetContactsVersion()
        {
            resultFlag = (int)ErrorCode.success;
            bool isFlag = false;
            try
            {
                var result = await contactListApi.GetCurrentVer("1", AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    Acr.Settings.Settings.Local.Set("contactVer", result.Result.Version);
                    isFlag = true;
                }
                // Runs even when the server returned no version, but is skipped when the request
                // throws.
                AppGlobal.list_spe = App.Database.GetContactSpecies();
                AppGlobal.list_supinfo = App.Database.GetContactsSupInfo();
                AppGlobal.list_sup = App.Database.GetContactsSup();
                RreshDataDisplay();
                return isFlag;
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                return isFlag;
            }
            catch (System.Net.WebException webException)
            {
                if (webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    resultFlag = (int)ErrorCode.Other_Exception;
                }
                return isFlag;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return isFlag;
            }
        }
        /// <summary>
        /// 检查通讯录版本
        /// </summary>
        public async Task<bool> CampareContactVersion()
        {
            var currentVersion = Acr.Settings.Settings.Local.Get<string>("contactVer");
            resultFlag = (int)ErrorCode.success;
            // With no stored version, no request is made and false is returned.
            if (!string.IsNullOrEmpty(currentVersion)) ///检查是否需要更新
            {
                try
                {
                    var result = await contactListApi.GetCurrentVer("1", AppGlobal.Token);
                    if (result != null && result.Result != null)
                    {
                        var getVersion = result.Result;
                        serverVersion = getVersion.Version;
                        if (currentVersion.Equals(serverVersion)) ///用户版本何服务器版本相同，直接返回true
                        {
                            return true;
                        }
                    }
                }
                catch (ApiException)
                {
                }
                catch (System.Net.WebException)
                {
                }
                catch (Exception)
                {
                }
            }
            return false;
        }
        /// <summary>
        /// 获取通讯录  搜索时候用
        /// </summary>
        public void GetContactsSearch()
        {
            this.contacts_autocomplete = new ObservableCollection<NewContactEntity>();
            var cores = App.Database.GetContacts();
            foreach (var core in cores)
            {
                this.contacts_autocomplete.Add(new NewContactEntity(core));
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        public Command<string> SearchCommand
        {
            get { return _searchCommand ?? (_searchCommand = new Command<string>((obj) =>
                {

                }, (obj) =>
                {
                    return !string.IsNullOrEmpty(obj);
                })); }
        }
        /// <summary>
        /// 列表选中项
        /// </summary>
        public NewContactEntity SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }
        /// <summary>
        /// 点击列表
        /// </summary>
        public Command<NewContactEntity> CellSelectedCommand
        {
            get
            {
                return _cellSelectedCommand ?? (_cellSelectedCommand = new Command<NewContactEntity>(parameter =>
                {
                    Navigation.PushAsync(new ContactDetailPage(parameter));
                }));
            }
        }
        /// <summary>
        /// Keeps only contacts with a non-empty Number, Name and PY; a contact with an empty PY,
        /// for example, never appears. It then wires commands and grouping, but raises no event.
        /// </summary>
        public void RreshDataDisplay()
        {
            var cores = new ObservableCollection<dbContacts>(App.Database.GetContacts());
            ContactsDisplay = new ObservableCollection<NewContactEntity>();
            foreach (dbContacts tmp in cores)
            {
                if (!string.IsNullOrEmpty(tmp.Number) && !string.IsNullOrEmpty(tmp.Name) && !string.IsNullOrEmpty(tmp.PY))
                    ContactsDisplay.Add(new NewContactEntity(tmp));
            }
            InitDataDisplay();
        }

        /// <summary>
        /// Applies the same Number, Name and PY filter. The "员工" entry also takes contacts whose
        /// Spe_Id is EnumNewContactType.Professional; every other entry needs an exact Spe_Id
        /// match. Results are added to contacts_display as it stands, without clearing it first.
        /// </summary>
        public void InitContactsDivide(ContactSpeciesEntity entity)
        {
            var cores = new ObservableCollection<dbContacts>(App.Database.GetContacts());
            foreach (dbContacts tmp in cores)
            {
                if (!string.IsNullOrEmpty(tmp.Number) && !string.IsNullOrEmpty(tmp.Name) && !string.IsNullOrEmpty(tmp.PY))
                {
                    if (entity.Spe_Name.Equals("员工"))
                    {
                        if (tmp.Spe_Id == entity.Spe_Id || tmp.Spe_Id == (int)EnumNewContactType.Professional)
                        {
                            contacts_display.Add(new NewContactEntity(tmp));
                        }
                    }
                    else if (tmp.Spe_Id == entity.Spe_Id)
                    {
                        contacts_display.Add(new NewContactEntity(tmp));
                    }

                }

            }
            InitContactsDivideDisplay();
        }
        /// <summary>
        /// Wiring and grouping run before the event, so the handler finds ContactsGrouped already
        /// rebuilt.
        /// </summary>
        void InitContactsDivideDisplay()
        {
            this.InitContactButtonChanged(contacts_display);
            this.InitContactSorted(contacts_display);
            RefreshDataEvent();
        }
        /// <summary>
        /// 构造联系人
        /// </summary>
        public void InitDataContacts()
        {
            this.InitContactButtonChanged(Contacts);
            this.InitContactSorted(Contacts);
        }
        /// <summary>
        /// 构造通讯录筛选
        /// </summary>
        public void InitDataDisplay()
        {
            this.InitContactButtonChanged(ContactsDisplay);
            this.InitContactSorted(ContactsDisplay);
        }
        /// <summary>
        /// 获取通讯录组列表
        /// </summary>
        public async void GetContactGroup()
        {
            resultFlag = (int)ErrorCode.success;
            try
            {
                var result = await contactListApi.GetContactGroup(AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    dbContactGroup tmp = new dbContactGroup();
                    var getresult = result.Result;
                    listContactGroup.Clear();
                    App.Database.ClearContactGroup();
                    foreach (Ralnerex.Framework.ApiContactGroup item in getresult)
                    {
                        listContactGroup.Add(item);
                        tmp.group_name = item.Name;
                        App.Database.SaveContactGroup(tmp);
                    }
                }
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
            }
            catch (System.Net.WebException)
            {
                resultFlag = (int)ErrorCode.Other_Exception;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
            }
            finally
            {
                RefreshDataEvent();
            }
        }
        /// <summary>
        /// 通讯录保存或添加修改
        /// </summary>
        public async Task<bool> SaveOrUpdateContact(ApiContactGroup entity)
        {
            resultFlag = (int)ErrorCode.success;
            try
            {
                var result = await contactListApi.SaveContactGroup(entity, AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    var tmp = result.Result;
                    viewmodel_Group = tmp;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    resultFlag = (int)ErrorCode.unauthorized;
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    resultFlag = (int)ErrorCode.GatewayTimeout;
                }
                return false;
            }
            catch (System.Net.WebException)
            {
                resultFlag = (int)ErrorCode.Other_Exception;
                return false;
            }
            catch (Exception exception)
            {
                resultFlag = (int)ErrorCode.General_Exception;
                return false;
            }
        }
        /// <summary>
        /// 通讯录删除
        /// </summary>
        public async void DeleteContactGroup(int id)
        {
            try
            {
                var result = await contactListApi.DeleteContactGroup(id, AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    if (result.Result == "success")
                    {
                        RefreshDataEvent();
                    }
                }
            }
            catch (ApiException)
            {
            }
            catch (System.Net.WebException)
            {

            }
            catch (Exception exception)
            {

            }
        }


        /// <summary>
        /// 发送群消息
        /// </summary>
        public async void SendMessageToGroup(GroupMessageEntity entity)
        {
            try
            {
                var result = await contactListApi.SendGroupMessage(entity, AppGlobal.Token);
                if (result != null && result.Result != null)
                {
                    if (result.Result.Equals("success"))
                    {
                        MessageStatus =  "success";
                    }
                    else
                    {
                        MessageStatus = "failed"; 
                    }
                }
            }
            catch (ApiException exception)
            {
                MessageStatus = "failed"; 
            }
            catch (System.Net.WebException)
            {
                MessageStatus = "failed"; 
            }
            catch (Exception exception)
            {
                MessageStatus = "failed"; 
            }
        	finally
        	{
            RefreshDataEvent();
        	}
        }

        /// <summary>
        /// 同步通讯录信息
        /// </summary>
        public async Task<bool> GetCommonContacts()
        {
            bool isFlag = false;
            resultFlag = (int)ErrorCode.success;
            App.Database.ClearCommonContact();
            var getversion = Acr.Settings.Settings.Local.Get<string>("contactVer");
            try
            {
                var result = await contactListApi.GetCommonContacts(AppGlobal.Token);
                if (result != null && result.Result != null )
                {
                    var getResult = result.Result;
                    var list_db = new List<dbCommonContact>();
                    foreach (var item in getResult)

                    {
                        list_db.Add(item.ParseTodb());
                        // Each item is converted and saved on its own; afterwards
                        // AppGlobal.list_commonctact is re-read from the store.
                        App.Database.SaveCommonContact(item.ParseTodb());

                    }
                    AppGlobal.list_commonctact = App.Database.GetCommonContact();
                    isFlag = true;


                }
                return isFlag;
            }
            catch (ApiException exception)
            {
                return isFlag;
            }
            catch (System.Net.WebException)
            {
                return isFlag;
            }
            catch (Exception exception)
            {
                return isFlag;
            }
        }

        /// <summary>
        /// Matches each stored contact against the common list by comparing ContactId with Id as
        /// text; a contact with Id 12 matches ContactId "12". A ContactId listed twice adds that
        /// contact twice, and the order follows GetContacts.
        /// </summary>
        public async Task InitCommonContact()
        {
            resultFlag = (int)ErrorCode.success;
            contact_favor = new ObservableCollection<NewContactEntity>();
            var db_commoncontact = new List<dbCommonContact>();
            db_commoncontact = App.Database.GetCommonContact();
            var cores = App.Database.GetContacts();
            foreach (var core in cores)
            {

                foreach (var tmp in db_commoncontact)
                {
                    if (tmp.ContactId.Equals(core.Id.ToString()))
                    {
                        contact_favor.Add(new NewContactEntity(core));
                    }
                }
            }
            InitCommomContactDisplay();
        }
        /// <summary>
        /// Commands only, with no grouping, so contact_favor stays a flat list; currentRefresh
        /// becomes "common" before the event.
        /// </summary>
        public void InitCommomContactDisplay()
        {
            this.InitContactButtonChanged(contact_favor);
            currentRefresh = "common";
            RefreshDataEvent();
        }
        /// <summary>
        /// 通讯录保存或添加修改
        /// </summary>
        public async Task<bool> SaveCommonContacts(ApiCommonContact entity)
        {
            var tmp = new List<ApiCommonContact>();
            tmp.Add(entity);
            try
            {
                var result = await contactListApi.CommonContactAdd(tmp, AppGlobal.Token);
                if (result != null)
                {
                    if (result.MessageType == "0" && result.Result != null)
                    {
                        var getResult = result.Result;
                        if (getResult.Count > 0)
                        {
                            App.Database.SaveCommonContact(getResult[0].ParseTodb()); ///获取返回ID
                        }
                        else
                        {
                            return false;                            
                        }
                        AppGlobal.list_commonctact = App.Database.GetCommonContact();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                }
                else if (exception.StatusCode == System.Net.HttpStatusCode.GatewayTimeout)
                {
                    return false;
                }
                else
                {
                    return false;
                }

            }
            catch (System.Net.WebException)
            {
                return false;
            }
            catch (Exception exception)
            {
                return false;

            }
            return false;
        }
        /// <summary>
        /// 通讯录删除
        /// </summary>
        public async Task<bool> DeleteCommonContact(ApiCommonContact entity)
        {
            try
            {
                var result = await contactListApi.CommonContactDelete(entity.ContactId, AppGlobal.Token);
                if (result != null && result.Result != null && result.MessageType == "0")
                {
                    if (result.Result.Equals("success"))
                    {
                        App.Database.RemoveCommonContact(entity.ParseTodb());
                        AppGlobal.list_commonctact = App.Database.GetCommonContact();
                        return true;
                    }
                    else if (result.Result.Equals("error"))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return false;
            }
            catch (ApiException exception)
            {

                if (exception.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Net.WebException)
            {
                return false;
            }
            catch (Exception exception)
            {
                return false;
            }
        }






        /// <summary>
        /// 电话按钮
        /// </summary>
        void InitContactButtonChanged(ObservableCollection<NewContactEntity> listcontacts)
        {
            foreach (var item in listcontacts)
            {
                item.clickphoneCommand = new Xamarin.Forms.Command<string>(key =>
                    {
                        ButtonChanged("phone", item);
                    });
                item.clickmessageCommand = new Xamarin.Forms.Command<string>(key =>
                    {
                        ButtonChanged("message", item);
                    });
                item.clickinfoCommand = new Xamarin.Forms.Command<string>(key =>
                    {
                        ButtonChanged("info", item);
                    });
            }
        }
        /// <summary>
        /// 构造排序信息
        /// </summary>
        void InitContactSorted(ObservableCollection<NewContactEntity> listcontacts)
        {
            var ContactsGroup = listcontacts.OrderBy(con => con.NameSort).ThenBy(con => con.Spe_Id).ThenBy(con => con.PY).ThenBy(con =>con.NameSort).GroupBy(contactGroup => contactGroup.NameSort).Select(contactGroup => new Grouping<string, NewContactEntity>(contactGroup.Key, contactGroup));
            this.ContactsGrouped = new ObservableCollection<Grouping<string, NewContactEntity>>(ContactsGroup);
        }

        /// <summary>
        /// Shows a one-second toast through DependencyService, titled "操作 " plus the lower-cased
        /// type name, such as "操作 success".
        /// </summary>
        async void ShowToast(Toasts.Forms.Plugin.Abstractions.ToastNotificationType type, string msg)
        {
            await DependencyService.Get<Toasts.Forms.Plugin.Abstractions.IToastNotificator>()
                .Notify(type, "操作 " + type.ToString().ToLower(), msg,
                    TimeSpan.FromSeconds(1));
        }


    }
}
