/*
 * Runs the consultation lists and the address book as the default logged-in user, checking
 * rendered screen text, the app database, local settings and the server's tables. Consultations()
 * goes through AppSession.Home so that the dashboard tile exists. Contacts() opens the address
 * book from the menu and, by default, runs the sync action once, so most contact tests begin with
 * the local database filled. Rows counts list lines on a screen by matching the indented "[n] "
 * element prefix plus a pattern. Several tests edit the server's tables mid-test to force paging,
 * request failures or missing references, and every asserted count depends on the server's seeded
 * rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Ralnerex.Framework;
using Xunit;

namespace PocketDoctor.Tests.Jobs
{
    using App = PocketDoctor.App;

    /// <summary>Consultations (会诊管理, D0-D3) and the hospital address book (联系人, E1-E9), run as zhangsan.</summary>
    public class ConsultationContactTests
    {
        // Home shows only 更多 until the module settings were opened once (B9); then the 会诊管理 tile.
        static AppSession Consultations()
        {
            var s = AppSession.Home();
            s.Tap("会诊管理");
            return s;
        }

        /// <summary>
        /// With sync false the book is opened empty, for tests that must act before or during the
        /// first download.
        /// </summary>
        static AppSession Contacts(bool sync = true)
        {
            var s = AppSession.LoggedIn();
            s.Do("menu");
            s.Tap("联系人");
            if (sync)
                s.Do("toolbar 2");
            return s;
        }

        /// <summary>
        /// Multiline makes ^ anchor at each line. For example, 20 lines shaped like "  [5] name |
        /// 01 | 心内科 | ..." count 20 for the pattern ".+ \| 心内科 \| ", while headers without a
        /// bracketed number never count.
        /// </summary>
        static int Rows(string screen, string pattern) { return Regex.Matches(screen, @"^\s+\[\d+\] " + pattern, RegexOptions.Multiline).Count; }

        [Fact]
        public void D0_ConsultationMenuOffersDepartmentAndMine()
        {
            using (var s = Consultations())
            {
                Assert.Contains("(PatientConsultation) ==", s.Screen);
                Assert.Contains("科室会诊", s.Screen);
                Assert.Contains("我的会诊", s.Screen);
            }
        }

        [Fact]
        public void D1_DepartmentConsultationsBySegmentStateAndDepartment()
        {
            using (var s = Consultations())
            {
                var screen = s.Tap("科室会诊");
                Assert.Contains("== 请他科会诊 (PatientMyConsultation) ==", screen);
                Assert.Contains("[T1] 心内科", screen);
                // The list opens on the user's department, showing a first page of 20 rows.
                Assert.Equal(20, Rows(screen, @".+ \| 心内科 \| "));
                // The next page keeps the state the list was opened with: 全部's 21st row is a 已取消 one.
                Assert.Equal(21, Rows(s.Do("scroll " + s.Find("list")), @".+ \| 心内科 \| "));
                screen = s.Tap("待接受");
                // The state segment filters to exactly 5 waiting rows, with no row in any other
                // state.
                Assert.Equal(5, Rows(screen, @".+ \| 待接受 \| 心内科 \| "));
                Assert.Equal(0, Rows(screen, @".+ \| 已(接受|拒绝|完成|取消) \| "));
                // Pulling the list down reloads it with the same state.
                screen = s.Do("refresh " + s.Find("list"));
                Assert.Equal(5, Rows(screen, @".+ \| 待接受 \| 心内科 \| "));
                Assert.Equal(5, Rows(screen, @".+ \| "));
                // The type segment and the department keep the state segment's choice.
                s.Tap("已完成");
                // Switching the type segment keeps 已完成, leaving one row.
                screen = s.Tap("接收会诊");
                Assert.Contains("== 接收会诊 (PatientMyConsultation) ==", screen);
                Assert.Contains("何鹏文 | 11 | 已完成 | 普外科 | 心内科", screen);
                Assert.Equal(1, Rows(screen, @".+ \| "));
                s.Do("toolbar 1");
                // The first toolbar item offers departments. The answer retitles the list and
                // filters by that department while the state stays.
                screen = s.Do("answer 急诊科");
                Assert.Contains("[T1] 急诊科", screen);
                Assert.Equal(2, Rows(screen, @".+ \| 已完成 \| 心内科 \| 急诊科 \| "));
                Assert.Equal(2, Rows(screen, @".+ \| "));
                // A server error on the list (a row it cannot send) is told, not shown as an empty list.
                s.Server.Store.T("consultations").Add(new JsonObject { ["applydeptcode"] = "1250200", ["applyStatus"] = "3" });
                Assert.Contains("数据获取异常", s.Tap("请他科会诊"));
            }
        }

        [Fact]
        public void D2_MyConsultationsAppliedPagedAndReceived()
        {
            using (var s = Consultations())
            {
                var screen = s.Tap("我的会诊");
                Assert.Contains("== 申请会诊 (PatientMyConsulationApply) ==", screen);
                // 20 on the first page and one more after scrolling to the end, 21 applied in all.
                Assert.Equal(20, Rows(screen, @"\S+ \| \d+ \| "));
                screen = s.Do("scroll " + s.Find("list"));
                Assert.Equal(21, Rows(screen, @"\S+ \| \d+ \| "));
                s.Tap("待接受");
                screen = s.Do("scroll " + s.Find("list"));
                // With 待接受 the scrolled list holds its 5 rows and nothing else.
                Assert.Equal(5, Rows(screen, @"\S+ \| \d+ \| 待接受 \| "));
                Assert.Equal(5, Rows(screen, @"\S+ \| \d+ \| "));
                s.Tap("全部");
                screen = s.Tap("接收会诊");
                Assert.Contains("高红 | 10 | 已拒绝", screen);
                Assert.Contains("胡娟英 | 08 | 已取消", screen);
                Assert.Equal(2, Rows(screen, @"\S+ \| \d+ \| "));
                // 20 more invitations: the list's end loads the next page.
                var rows = s.Server.Store.T("consultations");
                var invited = rows.First(k => (string)k["conno"] == "HZ00023");
                for (int i = 0; i < 20; i++)
                {
                    var row = (JsonObject)invited.DeepClone();
                    row["conno"] = "HZ9" + i.ToString("D4");
                    rows.Add(row);
                }
                // Switching away and back reloads the received list, so the copies are included
                // and the older row drops to page two.
                s.Tap("申请会诊");
                screen = s.Tap("接收会诊");
                Assert.DoesNotContain("胡娟英", screen);
                screen = s.Do("scroll " + s.Find("list"));
                Assert.Contains("胡娟英 | 08 | 已取消", screen);
                // 2 original rows plus 20 copies give 22 once the second page loads.
                Assert.Equal(22, Rows(screen, @"\S+ \| \d+ \| "));
            }
        }

        [Fact]
        public void D3_ConsultationDetailLeadsToTheInPatient()
        {
            using (var s = Consultations())
            {
                s.Tap("科室会诊");
                var screen = s.Tap("陈伟 | 01 | 待接受");
                Assert.Contains("== 会诊详情 (PatientMyConsultationDetail) ==", screen);
                Assert.Contains("申请医生：张三", screen);
                Assert.Contains("会诊医生：李四", screen);
                Assert.Contains("陈伟 | 01 | 急诊 | 冠状动脉粥样硬化性心脏病", screen);
                // Tapping the patient's name on the detail page opens that in-patient's page.
                screen = s.Tap("陈伟");
                Assert.Contains("== 陈伟 (PatientInDetail) ==", screen);
                Assert.Contains("住院号: 100201", screen);
                // The server is gone: tapping the name says so.
                s.Do("back");
                // With the server stopped, the same tap reports the failure and leaves the detail
                // page showing.
                s.Server.Stop();
                screen = s.Tap("陈伟");
                Assert.Contains("获取数据失败", screen);
                Assert.Contains("(PatientMyConsultationDetail) ==", screen);
            }
        }

        [Fact]
        public void E1_SyncDownloadsTheAddressBookOnceAndCancellingClearsIt()
        {
            using (var s = Contacts(sync: false))
            {
                // Cancelling the sync midway stores no contacts and no version, so the next sync
                // starts from nothing.
                var screen = s.Do("cancel toolbar 2");
                Assert.Contains("cancelled: 同步中", screen);
                Assert.Empty(App.Database.GetContacts());
                Assert.Null(Acr.Settings.Settings.Local.Get<string>("contactVer", null));
                // The sync stopped at the cancel: the last steps never loaded the lists.
                Assert.Empty(PocketDoctor.AppGlobal.list_supinfo);
                // A request failing mid-sync (the version) is told.
                var version = s.Server.Store.T("contactVersion").ToList();
                s.Server.Store.T("contactVersion").Clear();
                Assert.Contains("同步失败", s.Do("toolbar 2"));
                s.Server.Store.T("contactVersion").AddRange(version);
                screen = s.Do("toolbar 2");
                Assert.Contains("员工", screen);
                // A full sync stores 31 contacts and 36 number rows and records the server's
                // version in settings.
                Assert.Equal(31, App.Database.GetContacts().Count);
                Assert.Equal(36, App.Database.GetContactsSupInfo().Count);
                Assert.Equal("20200113.1", Acr.Settings.Settings.Local.Get<string>("contactVer", null));
                // A second sync with an unchanged version only reports that the book is current.
                screen = s.Do("toolbar 2");
                Assert.Contains("toast: 操作 info: 联系人版本已是最新", screen);
            }
        }

        [Fact]
        public void E2_ContactsPageShowsCategoriesAndStarredFromTheDatabase()
        {
            using (var s = Contacts())
            {
                // Leaving and reopening the page rebuilds it from the database, not from a sync.
                s.Do("menu");
                s.Tap("首页");
                s.Do("menu");
                var screen = s.Tap("联系人");
                // The categories appear in this order, one per line, and the 部门主任 group gets no
                // row of its own.
                Assert.Matches(@"\] 员工\n.*\] 办公室\n.*\] 岗位\n.*\] 相关医院\n", screen);
                Assert.DoesNotContain("部门主任", screen);
                // Starred rows show name and number with call and SMS buttons.
                Assert.Contains("李四 | 13800000002 | 电话 | 短信", screen);
            }
        }

        [Fact]
        public void E3_SearchByPinyinOpensTheContact()
        {
            using (var s = Contacts())
            {
                // Typing filters the results, and pinyin letters match a contact.
                var screen = s.Type("search", "zhang");
                Assert.Contains("张三 | 13800000001", screen);
                screen = s.Tap("张三 | 13800000001");
                Assert.Contains("== 张三 (ContactDetailPage) ==", screen);
            }
        }

        [Fact]
        public void E3_SearchMatchesNamePinyinOrNumberAndCutsAfter21()
        {
            using (var s = Contacts())
            {
                // name or pinyin: name first; a number: number first; both: the last match's row template serves all.
                var screen = s.Type("search", "李");
                // Name and pinyin queries show name before number; a number query swaps the order.
                Assert.Contains("] 李四 | 13800000002\n", screen);
                screen = s.Type("search", "yiwu");
                Assert.Contains("] 医务处 | 0571-86660012\n", screen);
                screen = s.Type("search", "0002");
                Assert.Contains("] 13800000002 | 李四\n", screen);
                screen = s.Type("search", "138");
                // A broad query stops at 21 rows and adds a "......" row, and tapping that row
                // stays on the Contacts page.
                Assert.Equal(21, Rows(screen, @"138\d+ \| \S+\n"));
                Assert.Contains("...... | ......", screen);
                screen = s.Tap("...... | ......");
                Assert.Contains("== 联系人 (ContactsPage) ==", screen);
                // An empty query clears every result row.
                screen = s.Type("search", "");
                Assert.Equal(0, Rows(screen, @"138\d+ \| \S+\n"));
            }
        }

        [Fact]
        public void E4_CategoryGroupedAToZAfterSyncOnly()
        {
            using (var s = Contacts())
            {
                var screen = s.Tap("员工");
                Assert.Contains("== 员工 (ContactsDividePage) ==", screen);
                var headers = Regex.Matches(screen, @"-- (\S+) --").Select(m => m.Groups[1].Value).ToList();
                // The headers are the initial letters present among employees, in alphabetical
                // order; letters with nobody are absent.
                Assert.Equal("ABCDFGHJKLMPSTWXYZ".Select(c => c.ToString()), headers);
                // 员工 also lists the department heads (吴建国, W); within a letter by pinyin.
                Assert.Matches(@"-- W --\n.*王五.*\n(.*\n)*.*吴建国", screen);
                Assert.Matches(@"-- L --\n.*林强.*\n(.*\n)*.*李四", screen);
                s.Do("back");
                screen = s.Tap("办公室");
                Assert.Matches(@"-- 办 --\n.*医务处.*\n(.*\n)*.*院长办公室", screen);
                s.Do("back");
                // After the first toolbar action, a category asks for a sync and the Contacts page
                // stays, so categories open only with synced data.
                s.Do("toolbar 1");
                screen = s.Tap("员工");
                Assert.Contains("toast: 操作 info: 请先同步联系人", screen);
                Assert.Contains("== 联系人 (ContactsPage) ==", screen);
            }
        }

        [Fact]
        public void E5_DetailListsAllNumbersAndDialsAfterConfirming()
        {
            using (var s = Contacts(sync: false))
            {
                // 王五's number type has no number row; 总值班's species (岗位) is not in the species table.
                s.Server.Store.T("contactSupInfos").RemoveAll(r => (int)r["Id"] == 8);
                s.Server.Store.T("contactSpecies").RemoveAll(r => (int)r["Spe_Id"] == 4);
                // The sync runs after the tables are cut, so the app stores contacts with these
                // gaps.
                s.Do("toolbar 2");
                s.Tap("员工");
                var screen = s.Tap("张三 | 13800000001");
                Assert.Contains("移动短号 | 13800000001", screen);
                Assert.Contains("电话 办公 | 0571-88880001", screen);
                Assert.Contains("短号 | 6001", screen);
                screen = s.Tap("0571-88880001");
                Assert.Contains("-- dialog: 拨打电话 --", screen);
                // Cancelling starts nothing; confirming starts a call intent with the number as a
                // tel URI.
                screen = s.Do("answer 取消");
                Assert.DoesNotContain("started:", screen);
                s.Tap("0571-88880001");
                screen = s.Do("answer 确定");
                Assert.Contains("started: Intent android.intent.action.CALL tel:0571-88880001", screen);
                // Such contacts still call and open.
                s.Do("back");
                // Taps the element right after the row. Its choice lists each of the contact's
                // numbers plus cancel, although the number type row is gone.
                screen = s.Do("tap " + (s.Find("王五 | 13800000003") + 1));
                Assert.Contains("answer: [0] 13800000003  [1] 6003  [2] 取消", screen);
                s.Do("answer 取消");
                screen = s.Tap("王五 | 13800000003");
                Assert.Contains("短号 | 6003", screen);
                Assert.DoesNotContain("号码类型", screen);
                s.Do("back");
                s.Do("back");
                s.Type("search", "总值班");
                // A contact whose category is missing still turns up in search and opens.
                Assert.Contains("== 总值班 (ContactDetailPage) ==", s.Tap("总值班 |"));
            }
        }

        [Fact]
        public void E5_DetailAddsPhoneBookNumbersNotListedYet()
        {
            using (var s = Contacts())
            {
                // A phone-book file in the data folder holds two numbers under one name and one
                // number under another.
                File.WriteAllText(Path.Combine(s.DataFolder, "Documents", "contacts.json"),
                    "[{\"Name\":\"张三\",\"Number\":\"13800000001\"},{\"Name\":\"张三\",\"Number\":\"13911112222\"},{\"Name\":\"李四\",\"Number\":\"13933334444\"}]");
                s.Tap("员工");
                var screen = s.Tap("张三 | 13800000001");
                // Only the unlisted number stored under the same name is added, the already-listed
                // number shows once, and the other name's number is ignored.
                Assert.Contains("] 电话 | 13911112222", screen);
                Assert.Equal(1, Rows(screen, @".*\| 13800000001\n"));
                Assert.DoesNotContain("13933334444", screen);
                s.Tap("电话 | 13911112222");
                screen = s.Do("answer 确定");
                Assert.Contains("tel:13911112222", screen);
            }
        }

        [Fact]
        public void E6_CallOrSmsFromARowThroughTheNumbers()
        {
            using (var s = Contacts())
            {
                // a starred row on the Contacts page
                var screen = s.Tap("button 电话");
                // The starred row's call button offers every number of the contact, and the chosen
                // one is called.
                Assert.Contains("answer: [0] 13800000002  [1] 0571-88880002  [2] 6002  [3] 取消", screen);
                screen = s.Do("answer 6002");
                Assert.Contains("started: Intent android.intent.action.CALL tel:6002", screen);
                // a row of a category
                s.Tap("员工");
                // Two elements after the row is the one whose answer starts an SMS intent to the
                // chosen number.
                s.Do("tap " + (s.Find("张三 | 13800000001") + 2));
                screen = s.Do("answer 13800000001");
                Assert.Contains("started: Intent android.intent.action.SENDTO smsto:13800000001", screen);
            }
        }

        [Fact]
        public void E7_ShareAContactBySms()
        {
            using (var s = Contacts())
            {
                s.Tap("员工");
                s.Tap("张三 | 13800000001");
                // Sharing starts an SMS intent whose body holds the name and the number on two
                // lines.
                var screen = s.Tap("分享");
                Assert.Contains("started: Intent android.intent.action.SENDTO smsto: {sms_body=[姓名]张三\n[电话]13800000001}", screen);
            }
        }

        [Fact]
        public void E8_SaveAContactToThePhoneBookAfterConfirming()
        {
            using (var s = Contacts())
            {
                s.Tap("员工");
                s.Tap("张三 | 13800000001");
                s.Tap("同步");
                // After confirming, the number is written to the device phone book, and it reads
                // back by name.
                var screen = s.Do("answer 确定");
                Assert.Contains("同步成功", screen);
                Assert.Equal(new[] { "13800000001" }, new PocketDoctor.TDroid.SystemContact_Android().GetPhoneByName("张三"));
            }
        }

        [Fact]
        public void E9_StarAndUnstarOnServerAndLocally()
        {
            using (var s = Contacts())
            {
                s.Tap("员工");
                s.Tap("张三 | 13800000001");
                var screen = s.Tap("加星标记");
                Assert.Contains("button 取消星标", screen);
                // Starring adds a server row linking the contact id to the owner's user number,
                // and the Contacts page then lists the contact as starred.
                Assert.Contains(s.Server.Store.T("commonContacts"), r => (string)r["ContactId"] == "1" && (string)r["Owner"] == "1001");
                s.Do("back");
                screen = s.Do("back");
                Assert.Contains("张三 | 13800000001 | 电话 | 短信", screen);
                s.Tap("张三 | 13800000001");
                screen = s.Tap("取消星标");
                Assert.Contains("button 加星标记", screen);
                // Unstarring removes that server row and the starred line, while other starred
                // contacts remain.
                Assert.DoesNotContain(s.Server.Store.T("commonContacts"), r => (string)r["ContactId"] == "1");
                screen = s.Do("back");
                Assert.DoesNotContain("张三 | 13800000001 | 电话 | 短信", screen);
                Assert.Contains("李四 | 13800000002 | 电话 | 短信", screen);
            }
        }
    }
}
