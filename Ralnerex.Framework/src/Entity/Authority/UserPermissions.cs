/*
 * The permission payload for one user: a module list with nested menus, an employee profile and
 * department permissions. UserModule, UserMenu and UserInfo each turn themselves into a storage
 * type through a Parse method that copies fields one by one and shares no state. Menus are not
 * part of the module copy, so storing a module with its menus means converting each UserMenu
 * separately.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralnerex.Framework.Entity.Authority
{
    public class UserPermissions
    {
        /// <summary>
        /// Spelled moudle; with no JsonProperty attribute, Newtonsoft binds it by this name, so the
        /// payload key must read moudle, and renaming the property breaks binding.
        /// </summary>
        public List<UserModule> moudle { get; set; }

        public UserInfo Employee { get; set; }

        public List<UserDeptPermissions> DeptPermissions { get; set; } 

    }

    public class UserModule
    {
        public int Actived { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Nullable here but int on UserMenu, so a module without a sort order keeps null while a
        /// menu without one reads 0.
        /// </summary>
        public int? SortId { get; set; }

        public string Owner { get; set; }

        public ICollection<UserMenu> Menus { get; set; }

        /// <summary>
        /// Copies Actived, Id, Name, SortId and Owner; Menus stays behind, so callers must convert
        /// each menu with ParseUserMenu.
        /// </summary>
        public dbUserModule ParseUserModule() 
        {
            return new dbUserModule()
            { 
                Actived = this.Actived,
                Id = this.Id,
                Name = this.Name,
                SortId = this.SortId,
                Owner = this.Owner
            };
        }
    }

    public class UserMenu
    {
        public string App { get; set; }
        public string Icon { get; set; }
        public string Method { get; set; }
        public string Name { get; set; }
        public string TabName { get; set; }
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string Parent { get; set; }
        public int SortId { get; set; }
        public int Actived { get; set; }

        /// <summary>
        /// Copies all ten menu fields into a new dbUserMenu.
        /// </summary>
        public dbUserMenu ParseUserMenu() 
        {
            return new dbUserMenu() {
                App = this.App,
                Icon = this.Icon,
                Method = this.Method,
                Name = this.Name,
                TabName = this.TabName,
                Id = this.Id,
                CompanyId = this.CompanyId,
                Parent = this.Parent,
                SortId = this.SortId,
                Actived = this.Actived
            };
        }
    }

    public class UserInfo
    {

        public int Id { get; set; }

        public int BId { get; set; }

        public int MemberId { get; set; }

        public int DepartId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int Title { get; set; }

        public string Note { get; set; }

        public string Cornet { get; set; }

        public string ImageUrl { get; set; }

        public string Tel { get; set; }

        public string Extension { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string DepartName { get; set; }


        /// <summary>
        /// Copies all fifteen profile fields into a new dbUserInfo; the source object is left
        /// unchanged.
        /// </summary>
        public dbUserInfo ParseUserInfo()
        {
            return new dbUserInfo()
            {
                Id = this.Id, 
                BId = this.BId,
                MemberId = this.MemberId,
                DepartId = this.DepartId,
                Code = this.Code,
                Name = this.Name,
                Title = this.Title,
                Note = this.Note,
                Cornet = this.Cornet,
                ImageUrl = this.ImageUrl,
                Tel = this.Tel,
                Extension = this.Extension,
                Phone = this.Phone, 
                Email = this.Email,
                DepartName = this.DepartName
            };
        }
    }
}
