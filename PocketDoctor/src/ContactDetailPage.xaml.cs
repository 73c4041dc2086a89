/*
 * Shows the details of one contact and lets the user call, share, star or copy it into the phone's
 * address book. The constructor stores the contact, wires the list and buttons, and then calls
 * displayContact. displayContact fills the name, job label and star text, and then calls InitInfo.
 * InitInfo builds the phone rows in listContactViewDisplay from the contact's main number, the
 * species parameters, the contact's parameter values and the phone's own contacts. The star button
 * treats its own text as the current star state, and after each change it reloads the shared
 * AppGlobal.list_commonctact from the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Connectivity.Plugin;
using Ralnerex.Framework;
using PocketDoctor;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services;
using XLabs.Serialization;
using System.Collections.ObjectModel;
using Ralnerex.Core;
namespace PocketDoctor
{
    public partial class ContactDetailPage : BaseLoginPage
    {
        #region 加星标记
        public delegate void updateStartdelegate();
        public event updateStartdelegate updateStartEvent;
        ContactViewModel viewmodel;
        List<NewContactEntity> source;
        NewContactEntity selectedContact = null;
        ObservableCollection<ContactViewEntity> listContactViewDisplay;
        /// <summary>
        /// These three lookups run as field initializers, so the species, parameter definitions and
        /// parameter values are read from the database once when the page is created and are not
        /// refreshed afterwards.
        /// </summary>
        List<Ralnerex.Framework.dbContactsSpecies> list_species = App.Database.GetContactSpecies();
        List<Ralnerex.Framework.dbContactsSup> list_sup = App.Database.GetContactsSup();
        List<Ralnerex.Framework.dbContactsSupInfo> list_supinfo = App.Database.GetContactsSupInfo();
        #endregion
        NewContactEntity TagContact;
        public ContactDetailPage(NewContactEntity entity)
        {
            InitializeComponent();
            TagContact = entity;
            this.Title = entity.Name;
            viewmodel = new ContactViewModel();
            this.BindingContext = viewmodel;
            #region 结构
            listContactViewDisplay = new ObservableCollection<ContactViewEntity>();
            this.listviewContact.ItemTemplate = new DataTemplate(typeof(ContactDetailCellView));
            // Tapping a row clears the selection so the same row can be tapped again. If a phone
            // service exists, the handler asks for confirmation, logs the call through the view
            // model and only then dials.
            this.listviewContact.ItemTapped += async (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
                ContactViewEntity es = e.Item as ContactViewEntity;
                if (AppGlobal.Dev.PhoneService != null)
                {
                    if (await DisplayAlert("拨打电话", es.PhoneValue, "确定", "取消"))
                    {
                       await viewmodel.applicationService.PostModuleUseLog("联系人详情", "拨打电话", es.PhoneValue, "");
                       AppGlobal.Dev.PhoneService.DialNumber(es.PhoneValue);
                    };
                }
            };
            this.listviewContact.SeparatorVisibility = SeparatorVisibility.None;
            // displayContact reads AppGlobal.list_commonctact as it stands at this point, which is
            // before the reload further down.
            displayContact();
            btn_share.Clicked += Btn_share_Clicked;
            btn_local.Clicked += btnlocal_clicked;
            btn_start.Clicked += btnstart_clicked;
            // The reloaded list is what later star checks and the star button handler work
            // against.
            AppGlobal.list_commonctact = App.Database.GetCommonContact();
            #endregion
        }
        /// <summary>
        /// 通讯录详情
        /// </summary>
        private void displayContact()
        {
            // Every other method reads selectedContact, so it has to be set here before the labels
            // and rows are built.
            selectedContact = TagContact;
            lab_name.Text = selectedContact.Name;
            //个人信息：员工 默认职业显示
            if (selectedContact.Spe_Id == (int)EnumNewContactType.CommonContact || selectedContact.Spe_Id == (int)EnumNewContactType.Professional)
            {
                lab_zhiye.Text = "员工";
            }
            else //职业分类显示
            {
                // If no species matches Spe_Id, the null-conditional leaves the label text null.
                lab_zhiye.Text = (list_species.FirstOrDefault(c => c.Spe_Id == selectedContact.Spe_Id))?.Spe_Name;
            }
            //星标显示
            if ((AppGlobal.list_commonctact.FirstOrDefault(c => c.ContactId == selectedContact.Id.ToString())) != null)
            {
                btn_start.Text = "取消星标";
            }
            else
            {
                btn_start.Text = "加星标记";
            }
            InitInfo();
        }

        /// <summary>
        /// 信息整理
        /// </summary>
        private void InitInfo()
        {
            //电话姓名显示
            AddDuanHaoStr(TagContact, selectedContact.NumberTypeName, selectedContact.Number, "lxr_dianhua_icon.png");
            {
                // Picks the parameter definitions that belong to this contact's species. Each
                // definition's values for this contact are then turned into rows.
                List<Ralnerex.Framework.dbContactsSup> temp = (list_sup.Where(c => (c.Spe_Id == selectedContact.Spe_Id))).ToList();
                if (temp != null) {
                    //部分类信息
                    foreach (var con in temp)
                    {
                        // Picks this contact's values for one parameter definition. A definition
                        // with no values adds nothing.
                        List<Ralnerex.Framework.dbContactsSupInfo> item_detail = (list_supinfo.Where(c => (c.Con_Id == selectedContact.Id && c.Para_Id==con.Para_Id))).ToList();
                        if (item_detail != null && item_detail.Count != 0)
                        {
                            //按照属性值来显示不同的信息
                            foreach (var item in item_detail)
                            {
                                switch (item.Para_Id)
                                {
                                    //单独号
                                    case 201:
                                    // The odd ids 201, 501, 503, 505 and 507 are paired with the
                                    // id one higher. For example, a value for 501 is combined with
                                    // the value stored under 502 by AddPhoneNumberInfo.
                                    case 501:
                                    case 503:
                                    case 505:
                                    case 507:
                                        AddPhoneNumberInfo(temp, item);
                                        break;
                                    // The even partner ids 202 to 508 are skipped here because
                                    // their values are already shown through the odd id that pairs
                                    // with them.
                                    case 202:
                                        break;
                                    //用于部门网格中心、物业小区、医院科室
                                    case 502:
                                        break;
                                    case 504:
                                        break;
                                    case 506:
                                        break;
                                    case 508:
                                        break;
                                    default:
                                        // Any other parameter becomes its own row, but only if no
                                        // existing row already holds the same number.
                                        bool isListed = false;
                                        foreach (var listed in listContactViewDisplay) {
                                            if (listed.PhoneValue.Equals(item.Para_Value))
                                            {
                                                isListed = true;
                                            }
                                        }
                                        if (!isListed)
                                        {
                                            AddDuanHaoStr(TagContact, con.Para_Name, item.Para_Value, "lxr_dianhua_icon.png");
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    List<string> phonelist = new List<string>();
                    //从手机通讯录获取号码，和默认添加的phone号码比较，有则不添加
                    phonelist = DependencyService.Get<ISystemContact>().GetPhoneByName(TagContact.Name);
                    foreach(var con in listContactViewDisplay)
                    {
                        if (phonelist.Contains(con.PhoneValue))
                        {
                            // Remove deletes only the first match, so a number that appears twice
                            // in the phone book can still be added once.
                            phonelist.Remove(con.PhoneValue);
                        }
                    }
                    foreach(var con in phonelist)
                    {
                        listContactViewDisplay.Add(new ContactViewEntity("电话", con, "lxr_dianhua_icon.png"));
                    }
                    // The collection is observable, so rows added later would also show in the
                    // list.
                    this.listviewContact.ItemsSource = listContactViewDisplay;
                }
            }
           
        }

        private void AddPhoneNumberInfo(List<Ralnerex.Framework.dbContactsSup> temp, dbContactsSupInfo item)
        {
            // temp_con supplies the label of the partner definition, and temp_item supplies the
            // partner's value as the number to dial. For example, if 501 holds "A", the definition
            // for 502 is named "B" and 502 holds "123", the row reads "B A" with number 123.
            Ralnerex.Framework.dbContactsSup temp_con = temp.FirstOrDefault(c => (c.Para_Id == item.Para_Id + 1));
            Ralnerex.Framework.dbContactsSupInfo temp_item = list_supinfo.FirstOrDefault(c => (c.Con_Id == selectedContact.Id && c.Para_Id == item.Para_Id + 1));
            // The row is added only when the partner value exists. If the partner definition is
            // missing, the label starts with a space because the null name concatenates as empty.
            if (temp_item != null)
            {
                listContactViewDisplay.Add(new ContactViewEntity(temp_con?.Para_Name + " " + item.Para_Value, temp_item.Para_Value, "lxr_dianhua_icon.png"));
            }
        }
        /// <summary>
        /// 分享功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_share_Clicked(object sender, EventArgs e)
        {
            // Builds a two-line text with the name and the main number, using an empty number when
            // Number is null.
            string messagestr = "[姓名]" + selectedContact.Name + "\n[电话]" + (selectedContact.Number ?? "");
            Xamarin.Forms.DependencyService.Get<ISystemSms>().SendSms("", messagestr);
        }
       
        /// <summary>
        /// 同步本地联系人
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnlocal_clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert("同步", "确定同步？", "确定", "取消"))
            {
                // If no platform contact service is registered, the confirmed sync does nothing.
                ISystemContact userservice = Xamarin.Forms.DependencyService.Get<ISystemContact>();
                if (userservice != null)
                {
                    // InsertContact reports success or failure as a bool, and a false result is
                    // shown as a possible permission problem.
                    if (userservice.InsertContact(selectedContact.Name, selectedContact.Number))
                    {
                        this.ShowToast(ToastNotificationType.Success, "同步成功", 0.5);
                    }
                    else
                    {
                        this.ShowToast(ToastNotificationType.Error, "同步失败，请检查权限", 0.5);
                    }
                }
            }
        }
        /// <summary>
        /// 加星和取消星标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnstart_clicked(object sender, EventArgs e)
        {
            // The button stays disabled while the server call is awaited, so a second tap cannot
            // send a duplicate add or delete.
            btn_start.IsEnabled = false;
            // The button text decides the action, so it must always match the star state that
            // displayContact set at start-up.
            if (btn_start.Text == "加星标记")
            {
                ApiCommonContact apiaddcommon = new ApiCommonContact();
                apiaddcommon.ContactId = selectedContact.Id.ToString();
                apiaddcommon.MemberId = selectedContact.MemberId;
                if (await viewmodel.SaveCommonContacts(apiaddcommon))
                {
                    btn_start.Text = "取消星标";
                }
                else
                {
                    this.ShowToast(ToastNotificationType.Error, "加星标记失败", 0.5);
                }
                btn_start.IsEnabled = true;
            }
            else
            {
                ApiCommonContact apiaddcommon = new ApiCommonContact();
                apiaddcommon.ContactId = selectedContact.Id.ToString();
                apiaddcommon.MemberId = selectedContact.MemberId;
                if (await viewmodel.DeleteCommonContact(apiaddcommon))
                {
                    btn_start.Text = "加星标记";
                }
                else
                {
                    this.ShowToast(ToastNotificationType.Error, "取消星标失败", 0.5);
                }
                btn_start.IsEnabled = true;
            }
            // The shared common contact list is reloaded after either outcome, so star checks made
            // later see the new state.
            AppGlobal.list_commonctact = App.Database.GetCommonContact();
        }
        /// <summary>
        /// 添加已联系通讯记录
        /// </summary>
        /// <param name="entity">已联系人</param>
        /// <param name="name">号码名称</param>
        /// <param name="number">号码</param>
        /// <param name="imagesource">图片</param>
        private void AddDuanHaoStr(NewContactEntity entity, string name, string number, string imagesource)
        {
            // For contacts other than hospitals and offices, the carrier names "移动" and "电信" get
            // "短号" appended to their label. Hospital and office rows always keep the name
            // unchanged.
            if (TagContact.Spe_Id != (int)EnumNewContactType.Hospital && TagContact.Spe_Id != (int)EnumNewContactType.Office)
            {
                if (name.Equals("移动"))
                {
                    listContactViewDisplay.Add(new ContactViewEntity(name + "短号", number, imagesource));
                }
                else if (name.Equals("电信"))
                {
                    listContactViewDisplay.Add(new ContactViewEntity(name + "短号", number, imagesource));
                }
                else
                {
                    listContactViewDisplay.Add(new ContactViewEntity(name, number, imagesource));
                }
            }
            else
            {
                listContactViewDisplay.Add(new ContactViewEntity(name, number, imagesource));
            }
        }

        private async void phoneBtn_Click(object sender, EventArgs e)
        {
            // The number to dial is carried in the sender button's ClassId.
            string phoneNum = ((ImageButtonView)sender).ClassId;
            if (await DisplayAlert("拨打", phoneNum, "确定", "取消"))
            {
                Resolver.Resolve<IDevice>().PhoneService.DialNumber(phoneNum);
            }
        }
        private void OnGestureTapped(object parameter)
        {
            var image = (Image)parameter;
            var phonenumber = image.ClassId;
            // Unlike the other call paths, this one dials at once without asking for confirmation.
            Resolver.Resolve<IDevice>().PhoneService.DialNumber(phonenumber);
        }
    }
}
