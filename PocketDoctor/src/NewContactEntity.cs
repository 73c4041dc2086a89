/*
 * Bindable contact row built from a stored dbContacts record, used for selection lists such as
 * group building and convertible into group-member API objects. Display values are computed on
 * every read: short name, a details line looked up in the AppGlobal contact-parameter lists, a
 * grouping letter or character chosen by contact species, and a phone-type label fixed at
 * construction. Only isChecked raises change notifications.
 */
using Ralnerex.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using XLabs.Data;

namespace PocketDoctor
{
    /// <summary>
    /// 新联系人实体
    /// </summary>
    public class NewContactEntity : ObservableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 联系人主键
        /// </summary>
        public int Spe_Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 电话类型
        /// </summary>
        public int NumberType { get; set; }
        /// <summary>
        /// 电话类型中文名
        /// </summary>
        public string NumberTypeName { get; set; }
        /// <summary>
        /// 拼音
        /// </summary>
        public string PY { get; set; }
        /// <summary>
        /// 成员Id
        /// </summary>
        public string MemberId { get; set; }
        /// <summary>
        /// 工作组ID
        /// </summary>
        public string QunId { get; set; }
        /// <summary>
        /// 名称简称
        /// </summary>
        public string shortName
        {
            get
            {
                // Names longer than three characters are cut to the first three, e.g. "欧阳明华" →
                // "欧阳明"; a null Name throws.
                return Name.Length>3?(Name.Substring(0,3)):Name;
            }
        }
        /// <summary>
        /// 总体状态
        /// </summary>
        public Color Status {
            get {
                // Every contact gets the same colour, whatever its data.
                return Color.Black;
            }
        }
        /// <summary>
        /// 是否选中,用于点击添加
        /// </summary>
        private string ischecked;
        public string isChecked
        {
            get
            {
                return ischecked;
            }
            set
            {
                // Notifies through the PropertyChanged event declared in this class, and only when
                // the value really changes.
                if (ischecked != value)
                {
                    ischecked = value;
                    if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("isChecked"));
                }
            }
        }
        /// <summary>
        /// 扩展信息
        /// </summary>
        public string Details {
            get {
                string str = "";
                // List_sup must contain a parameter named "所属部门" (after trimming); otherwise
                // FirstOrDefault gives null and reading Para_Id throws. The value is then looked
                // up by this contact's Id and that parameter id; if none is found, concatenating
                // null leaves just "主任:".
                if (Spe_Id == (int)EnumNewContactType.Professional)
                {
                    int _paraid = AppGlobal.list_sup.FirstOrDefault(c => c.Para_Name.Trim().Equals("所属部门")).Para_Id;
                    str = "主任:" + AppGlobal.list_supinfo.FirstOrDefault(c => c.Con_Id == Id&&c.Para_Id==_paraid)?.Para_Value;
                }
                else if (Spe_Id == (int)EnumNewContactType.Office)
                {
                    // Same lookup with the parameter "上级单位名称", giving "单位:" plus the value, or
                    // "单位:" alone when no value exists.
                    int _paraid = AppGlobal.list_sup.FirstOrDefault(c => c.Para_Name.Trim().Equals("上级单位名称")).Para_Id;
                    str = "单位:" + AppGlobal.list_supinfo.FirstOrDefault(c => c.Con_Id == Id && c.Para_Id == _paraid)?.Para_Value;
                }
                else if (Spe_Id == (int)EnumNewContactType.Job)
                {
                    //岗位和个人信息中扩展信息暂时不变
                }
                else
                {
                    //相关医院
                }
                // Job, Hospital and any other species return an empty string.
                return str;
            }
        }
        /// <summary>
        /// 名字分类
        /// </summary>
        public string NameSort {
            get {
                string name = string.Empty;
                // For these two species the grouping key is the upper-cased first pinyin letter;
                // an empty or null PY throws here, unlike ContactEntity, which falls back to "?".
                if (Spe_Id == (int)EnumNewContactType.CommonContact || Spe_Id == (int)EnumNewContactType.Professional)
                {
                    name = PY[0].ToString().ToUpper();
                }
                else
                {
                    IEnumerable<dbContactsSpecies> species = new List<dbContactsSpecies>();
                    species = new List<dbContactsSpecies>()
                    {
                        new dbContactsSpecies(){Id = 1,Spe_Id = (int)EnumNewContactType.CommonContact,Spe_Name = "普通员工"},
                        new dbContactsSpecies(){Id = 2,Spe_Id = (int)EnumNewContactType.Professional,Spe_Name = "部门主任"},
                        new dbContactsSpecies(){Id = 3,Spe_Id = (int)EnumNewContactType.Office,Spe_Name = "办公室"},
                        new dbContactsSpecies(){Id = 4,Spe_Id = (int)EnumNewContactType.Job,Spe_Name = "岗位"},
                        new dbContactsSpecies(){Id = 5,Spe_Id = (int)EnumNewContactType.Hospital,Spe_Name = "相关医院"}
                    };
                    // Other species are grouped under a single character: Office "办", Job "岗",
                    // Hospital "其"; anything else yields "".
                    if (Spe_Id == (int)EnumNewContactType.Office)
                    {
                        name = "办";
                    }
                    else if (Spe_Id == (int)EnumNewContactType.Job)
                    {
                        name = "岗";
                    }
                    else if (Spe_Id == (int)EnumNewContactType.Hospital)
                    {
                        name = "其";
                    }
                    else
                    {
                        name = "";
                    }
                }
                return name;
            }
        }
        public NewContactEntity() { }
        public NewContactEntity(dbContacts con)
        {
            Id = con.Id;
            Spe_Id = con.Spe_Id;
            Name = con.Name;
            Number = con.Number;
            NumberType = con.NumberType;
            // NumberType 1 reads "移动" except for Office and Hospital, which fall through to "电话";
            // type 2 reads "电信" for any species. E.g. type 1 with Spe_Id Office → "电话".
            if (con.NumberType == 1 && con.Spe_Id != (int)EnumNewContactType.Office && con.Spe_Id != (int)EnumNewContactType.Hospital)
            {
                NumberTypeName = "移动";
            }
            else if (con.NumberType == 2)
            {
                NumberTypeName = "电信";
            }
            else
            {
                NumberTypeName = "电话";
            }
            // QunId is not taken from the record and stays null until set.
            PY = con.PY;
            MemberId = con.MemberId;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public ICommand clickphoneCommand { get; set; }
        public ICommand clickmessageCommand { get; set; }
        public ICommand clickinfoCommand { get; set; }
        public override string ToString()
        {
            // Controls that show items through ToString display the pinyin, and a null PY gives
            // null here.
            return PY;
        }
        /// <summary>
        /// 转成API实体类型
        /// </summary>
        /// <returns></returns>
        public ApiContactGroupMember ParseToApi()
        {
            // JoinDate is the local time of the call and IsAgree is fixed at 1; QunId is left
            // unset, unlike the overload below.
            return new ApiContactGroupMember()
            {
                UserName = this.Name,
                JoinDate = DateTime.Now,
                IsAgree = 1,
                MemberId = this.MemberId
            };
        }

        /// <summary>
        /// 转成API实体类型
        /// </summary>
        /// <returns></returns>
        public ApiContactGroupMember ParseToApi(ApiContactGroup apigroup)
        {
            // Same as the parameterless version, but the member is tied to the given group through
            // its Id.
            return new ApiContactGroupMember()
            {
                UserName = this.Name,
                JoinDate = DateTime.Now,
                IsAgree = 1,
                MemberId = this.MemberId,
                QunId = apigroup.Id,
            };
        }
    }
}
