/*
 * Runs the app's local database against a fresh temporary SQLite file for each test and checks its
 * storage rules. It keeps one token and de-duplicates module displays, groups, favourites and
 * notices. Its replace-all saves drop earlier rows, and its clears reach only their own tables. A
 * second class checks how models show server codes and when the view model raises change
 * notifications, with no database involved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Ralnerex.Core;
using Ralnerex.Framework;
using Ralnerex.Framework.Model;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace PocketDoctor.Tests.Framework
{
    public class FGDatabaseTests : IDisposable
    {
        /// <summary>
        /// Gives every test instance its own database file in the temp folder.
        /// </summary>
        class TempSQLite : ISQLite
        {
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".db3");
            public SQLiteConnection Connection;

            /// <summary>
            /// Each call opens a new connection and keeps only the latest, which Dispose later
            /// closes.
            /// </summary>
            public SQLiteConnection GetConnection() => Connection = new SQLiteConnection(Path);
        }

        readonly TempSQLite sqlite = new TempSQLite();
        readonly FGDatabase db;

        public FGDatabaseTests()
        {
            Forms.Init(new Activity(), null);
            // The registration comes before FGDatabase is created, so the temporary store is in
            // place when the database is built.
            DependencyService.RegisterSingleton<ISQLite>(sqlite);
            db = new FGDatabase();
        }

        public void Dispose()
        {
            // Connection is set only after GetConnection has been called; the file is deleted once
            // it is closed.
            sqlite.Connection.Dispose();
            File.Delete(sqlite.Path);
        }

        [Fact]
        public void LoginKeepsOneTokenAndClearAuthorityDropsUserModulesAndMenus()
        {
            // Saving a second token replaces the first instead of adding a row.
            db.SaveToken(new TokenModel { access_token = "old" });
            db.SaveToken(new TokenModel { access_token = "new" });
            Assert.Equal("new", Assert.Single(db.GetToken()).access_token);

            db.SaveUserInfo(new dbUserInfo { Name = "张医生" });
            db.SaveUserModule(new dbUserModule { Id = "1" });
            db.SaveAllUserMenu(new List<dbUserMenu> { new dbUserMenu { Name = "住院病人" }, new dbUserMenu { Name = "门诊病人" } });
            Assert.Equal(2, db.GetUserMenu().Count);
            // ClearAuthority empties user info, modules and menus but leaves the token.
            db.ClearAuthority();
            Assert.Empty(db.GetUserInfo());
            Assert.Empty(db.GetUserModule());
            Assert.Empty(db.GetUserMenu());
            Assert.Single(db.GetToken());
        }

        [Fact]
        public void ModuleDisplaysAreUniqueByNameAndCountTheirUse()
        {
            db.SaveModDisplay(new dbModuleDisplay { ModuleName = "住院病人" });
            // A second display with the same module name is not added.
            db.SaveModDisplay(new dbModuleDisplay { ModuleName = "住院病人" });
            db.SaveModDisplay(new dbModuleDisplay { ModuleName = "门诊病人" });
            Assert.Equal(2, db.GetModDisplays().Count);

            // UpdateModRate returns the new count for a name (1, then 2) and 0 for a name that has
            // no row.
            Assert.Equal(1, db.UpdateModRate("住院病人"));
            Assert.Equal(2, db.UpdateModRate("住院病人"));
            Assert.Equal(0, db.UpdateModRate("检验报告"));
            Assert.Equal(2, db.GetModDisplays().Single(m => m.ModuleName == "住院病人").RateCount);

            Assert.Equal(1, db.RemoveModDisplay(new dbModuleDisplay { ModuleName = "门诊病人" }));
            // InsertAllModDisplay replaces every display, so the display left from above is gone
            // too.
            db.InsertAllModDisplay(new List<dbModuleDisplay> { new dbModuleDisplay { ModuleName = "检验报告" } });
            Assert.Equal("检验报告", Assert.Single(db.GetModDisplays()).ModuleName);
        }

        [Fact]
        public void ContactsKeepTheirServerIdsAndCanBeRemovedGroupsAndStarsAreNotRepeated()
        {
            // The contacts keep the Ids given here, so they can be fetched and removed as 7 and 9.
            db.SaveAllContact(new List<dbContacts>
            {
                new dbContacts { Id = 7, Name = "李四", MemberId = "12" },
                new dbContacts { Id = 9, Name = "王五", MemberId = "0" }
            });
            Assert.Equal("王五", db.GetContacts(9).Name);
            Assert.Equal(1, db.RemoveContact(db.GetContacts(7)));
            Assert.Equal(9, Assert.Single(db.GetContacts()).Id);

            // Saving a group whose name is already stored returns 0 and adds nothing; common
            // contacts behave the same way by ContactId.
            Assert.Equal(1, db.SaveContactGroup(new dbContactGroup { group_name = "科室" }));
            Assert.Equal(0, db.SaveContactGroup(new dbContactGroup { group_name = "科室" }));
            Assert.Equal(1, db.SaveCommonContact(new dbCommonContact { ContactId = "9" }));
            Assert.Equal(0, db.SaveCommonContact(new dbCommonContact { ContactId = "9" }));
            db.SaveContactGroupDetail(1, new List<dbContactGroupDetail> { new dbContactGroupDetail { group_id = 1, con_id = 9 } });
            // Details are replaced for a group as a whole list instead of being merged.
            db.SaveContactGroupDetail(1, new List<dbContactGroupDetail>());   // all members removed
            Assert.Empty(db.GetContactGroupDetail(1));

            db.SaveAllContactSpecies(new List<dbContactsSpecies> { new dbContactsSpecies { Spe_Id = 3, Spe_Name = "护士" } });
            db.SaveAllContactsSup(new List<dbContactsSup> { new dbContactsSup { Id = 1, Spe_Id = 3, Para_Name = "科室" } });
            db.SaveAllContactsSupInfo(new List<dbContactsSupInfo> { new dbContactsSupInfo { Con_Id = 9, Para_Id = 1, Para_Value = "内科" } });
            Assert.Equal(("护士", "科室", "内科"), (Assert.Single(db.GetContactSpecies()).Spe_Name, Assert.Single(db.GetContactsSup()).Para_Name, Assert.Single(db.GetContactsSupInfo()).Para_Value));

            // Clears all six contact tables checked below, including groups and common contacts.
            db.clearContactAllData();
            Assert.Empty(db.GetContactSpecies());
            Assert.Empty(db.GetContactsSup());
            Assert.Empty(db.GetContactsSupInfo());
            Assert.Empty(db.GetContacts());
            Assert.Empty(db.GetContactGroup());
            Assert.Empty(db.GetCommonContact());
        }

        [Fact]
        public void FollowedPatientsReadNoticesAndChosenDepartmentsAreKeptOncePerKey()
        {
            db.SavePatientFavor(new dbPatientFavor { ClinicNo = "M1", Name = "张三" });
            // Favourites are keyed by ClinicNo: the repeat is ignored, and removal needs only the
            // number.
            db.SavePatientFavor(new dbPatientFavor { ClinicNo = "M1", Name = "张三" });
            db.SavePatientFavor(new dbPatientFavor { ClinicNo = "M2", Name = "李四" });
            Assert.Equal(2, db.GetPatientFavor().Count);
            Assert.Equal(1, db.RemovePatientFavor(new dbPatientFavor { ClinicNo = "M1" }));
            Assert.Equal("李四", Assert.Single(db.GetPatientFavor()).Name);
            db.ClearPatientFavor();
            Assert.Empty(db.GetPatientFavor());

            db.SaveAfficeStatus(new dbAfficheStatus { CreateTime = "2024/03/05 08:09" });
            // Notice read states are keyed by CreateTime, so the repeat leaves one row.
            db.SaveAfficeStatus(new dbAfficheStatus { CreateTime = "2024/03/05 08:09" });
            Assert.Single(db.GetAfficeStatus());
            db.ClearAfficeStatus();
            Assert.Empty(db.GetAfficeStatus());

            // The API permission model is converted to its stored form and keeps Type 1; rows read
            // back in the order they were saved.
            db.SaveUserDept(new UserDeptPermissions { DeptCode = "0101", Type = 1 }.ParseUserDeptPermissions());
            db.SaveUserDept(new dbUserDeptPermissions { DeptCode = "0102" });
            Assert.Equal(2, db.GetUserDept().Count);
            Assert.Equal(1, db.GetUserDept()[0].Type);
            db.ClearUserDept();
            Assert.Empty(db.GetUserDept());
            // A key with no stored choice gives an empty string, and saving the same key again
            // overwrites it, so D1 ends at 0102.
            Assert.Equal("", db.GetUserSelectDept("D1"));
            db.SaveUserSelectDept("D1", "0101");
            db.SaveUserSelectDept("D2", "0201");
            db.SaveUserSelectDept("D1", "0102");
            Assert.Equal(("0102", "0201"), (db.GetUserSelectDept("D1"), db.GetUserSelectDept("D2")));
        }

        [Fact]
        public void MemoIsFoundByItsCreateTimeAndItsImagesPointToIt()
        {
            db.SavePatientMemo(new dbPatientMemo { Title = "查房", Content = "复查血常规", CreateTime = "2016-05-01 08:00:00", PatId = "123" });
            db.SavePatientMemo(new dbPatientMemo { Title = "交班", Content = "夜间观察", CreateTime = "2016-05-01 20:00:00", PatId = "123" });
            // The memo is found by CreateTime, and the Id the database gave it links the image to
            // it.
            var memo = db.GetPatientMemo().Where(c => c.CreateTime == "2016-05-01 08:00:00").ToList()[0];
            Assert.Equal("复查血常规", memo.Content);

            db.SavePatientMemoImage(new dbPatientMemoImage { MemoId = memo.Id, ImagePath = "a.jpg", ImagePathShink = "a_s.jpg" });
            Assert.Equal(memo.Id, Assert.Single(db.GetPatientMemoImage()).MemoId);

            // Removing one memo leaves the other.
            db.RemovePatientMemo(memo);
            Assert.Equal("交班", Assert.Single(db.GetPatientMemo()).Title);
        }
    }

    // 003's rules that need no database: the server's codes as pages and the cache read them.
    public class FrameworkRulesTests
    {
        [Fact]
        public void SexCodesResultFlagsAndChangeNotification()
        {
            var man = new ApiPatient { Sex = "1" };
            // Sex codes 1 and 2 become display text and icon names on the API patient.
            Assert.Equal(("男", "lxr_nan_icon.png"), (man.Sex, man.Sex_pict));
            var woman = new ApiPatient { Sex = "2" };
            Assert.Equal(("女", "lxr_nv_icon.png"), (woman.Sex, woman.Sex_pict));
            // The clinic patient keeps its display text through parseTodb and back through its
            // constructor; a JSON round trip still gives code 1 in the stored form.
            Assert.Equal("男", new ApiClinicPatient(new ApiClinicPatient { Sex = "1" }.parseTodb()).Sex);
            Assert.Equal("女", new ApiClinicPatient(new ApiClinicPatient { Sex = "2" }.parseTodb()).Sex);
            Assert.Equal("1", Newtonsoft.Json.JsonConvert.DeserializeObject<ApiClinicPatient>(Newtonsoft.Json.JsonConvert.SerializeObject(new ApiClinicPatient { Sex = "1" })).parseTodb().Sex);

            // The error codes' numeric values are fixed at 0 to 4, in this order.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { ErrorCode.success, ErrorCode.unauthorized, ErrorCode.GatewayTimeout, ErrorCode.Other_Exception, ErrorCode.General_Exception }.Select(c => (int)c));

            var vm = new Ralnerex.Framework.Helpers.BaseViewModel();
            var changed = new List<string>();
            vm.PropertyChanged += (o, e) => changed.Add(e.PropertyName);
            vm.Title = "住院病人";
            // Setting the same title again raises nothing, so only two names are recorded.
            vm.Title = "住院病人";
            vm.CanLoadMore = true;
            Assert.Equal(new[] { "Title", "CanLoadMore" }, changed);
        }
    }
}
