/*
 * Runs the patient-management screens of a simulated app against a stub server and checks screen
 * text, page types and the server's tables. Menu and InPatient give each test a fresh session
 * already on the patient menu or on one in-patient's detail; Rows counts list rows in the rendered
 * text, and Row fetches one server record so a test can change it before the app reads it. Many
 * tests check paging by counting rows before and after a scroll or refresh, and several force
 * failures by editing server rows. A few reach into app objects, such as view models, chart series
 * and the blob cache, where screen text is not enough.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using DaldeTec.Controls;
using PocketDoctor;
using PocketDoctor.TDroid;
using Ralnerex.Core;
using Xamarin.Forms;
using Xunit;

namespace PocketDoctor.Tests.Jobs
{
    /// <summary>Patient management (患者管理): the jobs C0-C19 as zhangsan runs them.</summary>
    public class PatientTests
    {
        /// <summary>Logged in, the dashboard's modules set up once (更多), on the patient menu.</summary>
        static AppSession Menu()
        {
            var s = AppSession.Home();
            s.Tap("患者管理");
            return s;
        }

        /// <summary>The patient menu, then 我的住院 and the in-patient with this name.</summary>
        static AppSession InPatient(string name)
        {
            var s = Menu();
            s.Tap("我的住院");
            s.Tap(name);
            return s;
        }

        /// <summary>Number of list rows on the screen (indented elements).</summary>
        static int Rows(string screen)
        {
            // Counts lines that start with two spaces and a bracketed number, the form the screen
            // dump gives list rows; for example "  [12] row" counts, while "[3] label" at the very
            // start of a line does not.
            return Regex.Matches(screen, @"^  \[\d+\] ", RegexOptions.Multiline).Count;
        }

        static JsonObject Row(AppSession s, string table, string key, string value)
        {
            // First throws if no row has that value, failing the test at the lookup; the returned
            // object is the store's own row, so edits to it change what the server sends next.
            return s.Server.Store.T(table).First(r => (string)r[key] == value);
        }

        [Fact]
        public void MenuListsItsRowsAndFollowedPatientsOpenTheirDetail()
        {
            using (var s = Menu())
            {
                Assert.Contains("== 患者管理 (PatientMenu) ==", s.Screen);
                foreach (var row in new[] { "我的预约", "我的门诊", "我的住院", "我的交接班" })
                    Assert.Contains(row, s.Screen);

                s.Tap("我的门诊");
                s.Tap("于敏");
                // Toolbar 1 on a patient detail toggles following; after it the button reads 取消关注.
                Assert.Contains("[T1] 取消关注", s.Do("toolbar 1"));
                s.Do("back");
                s.Do("back");
                s.Tap("我的住院");
                s.Tap("林磊静");
                s.Do("toolbar 1");
                s.Do("back");
                var menu = s.Do("back");
                Assert.Contains("于敏 | 门诊", menu);
                Assert.Contains("林磊静 | 住院", menu);
                // Both follows reached the server's favorites table, not only the local list.
                Assert.Equal(2, s.Server.Store.T("favorites").Count);

                // Signed in again (退出登录 clears the local table): the menu's list marks its details as followed.
                s.Do("menu");
                s.Tap("我的");
                s.Tap("退出登录");
                s.Do("answer 确定");
                s.Type("密码", "Test@1234");
                s.Tap("登录");
                s.Do("menu");
                s.Tap("首页");
                // The detail opened from the home list shows 取消关注, so the followed state is read
                // back after the new sign-in; unfollowing drops it from the list and leaves one
                // favorite on the server.
                Assert.Contains("[T1] 取消关注", s.Tap("林磊静 | 住院"));
                Assert.Contains("[T1] 关注", s.Do("toolbar 1"));
                Assert.DoesNotContain("林磊静", s.Do("back"));
                Assert.Single(s.Server.Store.T("favorites"));
                // The outpatient left in the list opens its outpatient detail page, still marked
                // as followed.
                var detail = s.Tap("于敏 | 门诊");
                Assert.Contains("== 于敏 (PatientOutDetail) ==", detail);
                Assert.Contains("[T1] 取消关注", detail);
            }
        }

        [Fact]
        public void AppointmentsPageRefreshAndStatistics()
        {
            using (var s = Menu())
            {
                var list = s.Tap("我的预约");
                Assert.Contains("== 我的预约 (PatientAppointment) ==", list);
                // The first page holds 20 rows; scrolling loads the 21st, and a refresh goes back
                // to one page.
                Assert.Equal(20, Rows(list));
                Assert.Equal(21, Rows(s.Do("scroll 1")));
                Assert.Equal(20, Rows(s.Do("refresh 1")));
                // Toolbar 1 opens the statistics page, whose total counts all 21 appointments, not
                // just the loaded page.
                var stats = s.Do("toolbar 1");
                Assert.Contains("(AppointmentStatistic)", stats);
                Assert.Contains("门诊预约统计", stats);
                Assert.Contains("共 21 人", stats);
            }
        }

        [Fact]
        public void OutPatientsWaitingAndSeenWithPaging()
        {
            using (var s = Menu())
            {
                var waiting = s.Tap("我的门诊");
                Assert.Equal(20, Rows(waiting));
                Assert.Equal(21, Rows(s.Do("scroll " + s.Find("list"))));
                // Switching to the seen tab lists its four patients with sex, age and diagnosis.
                var seen = s.Tap("已经就诊");
                Assert.Equal(4, Rows(seen));
                Assert.Contains("叶强 | 男 | 54岁", seen);
                Assert.Contains("心房颤动", seen);
                s.Tap("当前候诊");
                int list = s.Find("list");
                Assert.Equal(21, Rows(s.Do("scroll " + list)));   // pages again from the first
                // a server failure (500) says so
                Row(s, "clinic", "Serial", "1")["Fail"] = double.NaN; // the server cannot write it
                // JSON has no literal for NaN, so serializing that row fails and the refresh shows
                // the app's error text instead of rows.
                Assert.Contains("数据获取异常", s.Do("refresh " + list));
            }
        }

        [Fact]
        public void OutPatientDetailDialsTheGuardianOrSaysThereIsNoPhone()
        {
            using (var s = Menu())
            {
                // The second outpatient's phone field is removed before the list loads, so its
                // detail has no number to dial.
                Row(s, "clinic", "ClinicNo", "MZ300002").Remove("ContactsTele");
                s.Tap("我的门诊");
                var detail = s.Tap("于敏");
                Assert.Contains("女 75岁", detail);
                Assert.Contains("门诊号: MZ300001", detail);
                Assert.Contains("已用金额: 54.20元", detail);
                Assert.Contains("电    话: 13700000001", detail);
                // Tapping the phone icon opens a confirm dialog; confirming starts an Android CALL
                // intent with the number as a tel: URI.
                Assert.Contains("-- dialog: 拨打电话 --", s.Tap("dianh_icon_2.png"));
                Assert.Contains("started: Intent android.intent.action.CALL tel:13700000001", s.Do("answer 确定"));
                s.Do("back");
                s.Tap("董勇文");
                // Without a number the same icon only shows a toast.
                Assert.Contains("toast: 无联系电话", s.Tap("dianh_icon_2.png"));
            }
        }

        [Fact]
        public void OutPatientPrescriptionsAndSignedReportPages()
        {
            using (var s = Menu())
            {
                s.Tap("我的门诊");
                s.Tap("已经就诊");
                s.Tap("叶强");
                var recipe = s.Tap("处方");
                // The prescription page title joins name, clinic number and 处方 with asterisks.
                Assert.Contains("叶强*MZ300022*处方 (PatientOutRecipe)", recipe);
                Assert.Contains("阿托伐他汀钙片", recipe);
                s.Do("back");
                s.Do("back");
                s.Tap("阎娟英");
                Assert.Contains("胸部CT平扫", s.Tap("检查"));
                // Exam and lab items each open a signed report in a web view with its report
                // number; the lab page shows each result with unit and a ↑ mark.
                var exam = s.Tap("胸部CT平扫");
                Assert.Contains("== 检查详情-胸部CT平扫 (WebViewShow) ==", exam);
                Assert.Contains("报告单号 R00048", exam);
                s.Do("back");
                s.Do("back");
                s.Tap("检验");
                var lab = s.Tap("心肌酶谱");
                Assert.Contains("报告单号 R00047", lab);
                Assert.Contains("肌酸激酶同工酶 28 U/L ↑", lab);
            }
        }

        [Fact]
        public void InPatientsMineAndDepartmentWithPickerAndStatusColours()
        {
            using (var s = Menu())
            {
                var mine = s.Tap("我的住院");
                Assert.Equal(5, Rows(mine));
                // Colours come from the view model behind the top page, since the screen text does
                // not carry them; ToHex puts alpha first, so #FFE67E22 is opaque.
                var items = ((PatientCenterViewModel)AppSession.Top().BindingContext).patients_hosp.ToDictionary(p => p.Name, p => p.color.ToHex());
                Assert.Equal("#FFE67E22", items["陈伟"]);   // admitted today
                Assert.Equal("#FF3498DB", items["林磊静"]); // in hospital
                Assert.Equal("#FF8E44AD", items["吴建娟"]); // discharged today
                // Removing the discharged patient on the server and refreshing drops the list from
                // five rows to four.
                s.Server.Store.T("inpatients").RemoveAll(p => (string)p["Name"] == "吴建娟");
                Assert.Equal(4, Rows(s.Do("refresh " + s.Find("list"))));

                var dept = s.Tap("我的科室");
                Assert.Contains("== 我的科室-心内科 (PatientInCenter) ==", dept);
                Assert.Contains("孙强", dept);
                // Toolbar 1 shows a chooser of departments; answering 急诊科 reloads the page for
                // that department.
                Assert.Contains("answer: [0] 心内科  [1] 急诊科", s.Do("toolbar 1"));
                var er = s.Do("answer 急诊科");
                Assert.Contains("== 我的科室-急诊科 (PatientInCenter) ==", er);
                Assert.Equal(2, Rows(er));
                // A refresh keeps the chosen department.
                var refreshed = s.Do("refresh " + s.Find("list"));
                Assert.Equal(2, Rows(refreshed));
                Assert.Contains("胡娟英", refreshed);
                s.Do("back");
                s.Tap("我的住院");
                // Leaving the page and coming back keeps 急诊科 as well.
                Assert.Contains("== 我的科室-急诊科 (PatientInCenter) ==", s.Tap("我的科室"));
            }
        }

        [Fact]
        public void InPatientDetailShowsDataAndSignsDialsAndHidesCirclesForEmergency()
        {
            using (var s = InPatient("林磊静"))
            {
                var d = s.Screen;
                Assert.Contains("过敏信息: 无", d);
                Assert.Contains("已用金额: 3061.0元", d);
                Assert.Contains("监护人: 薛辉超", d);
                // The admission date is computed from today, since the expected admission is six
                // days back.
                Assert.Contains("入院时间: " + System.DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd"), d);
                // Each vital-sign circle shows its value above its label; blood pressure shows two
                // values.
                Assert.Matches(@"37\.8\n\[\d+\] 体温", d);
                Assert.Matches(@"115\n83\n\[\d+\] 血压", d);
                // The number is the element right after the 电   话: label, hence the index plus
                // one; tapping it opens the dial dialog.
                Assert.Contains("-- dialog: 拨打电话 --", s.Do("tap " + (s.Find("电   话:") + 1)));
                Assert.Contains("tel:13900000001", s.Do("answer 确定"));

                // Blanks the nested phone of patient 100203 on the server, so the detail opened
                // next has no number.
                Row(s, "inpatients", "PatId", "100203")["Other"]["Phone"] = "";
                s.Do("back");
                s.Tap("黄涛磊");
                Assert.Contains("toast: 无联系电话", s.Do("tap " + (s.Find("电   话:") + 1)));

                s.Do("back");
                // The emergency department's patient detail has no ShapeView circles, keeps the 检查
                // and 检验 buttons, and its 医嘱 opens the outpatient prescription page.
                s.Tap("我的科室");
                s.Do("toolbar 1");
                s.Do("answer 急诊科");
                var er = s.Tap("胡娟英");
                Assert.DoesNotContain("(ShapeView)", er);
                Assert.Contains("button 检查", er);
                Assert.Contains("button 检验", er);
                Assert.Contains("(PatientOutRecipe)", s.Tap("医嘱"));
            }
        }

        [Fact]
        public void VitalSignCircleOpensItsSevenDayChart()
        {
            using (var s = InPatient("林磊静"))
            {
                // The first ShapeView opens the temperature chart, whose text lists the readings
                // and the y range.
                var screen = s.Do("tap " + s.Find("(ShapeView)", 0));
                Assert.Contains("== 林磊静*体温 (PatientInSign) ==", screen);
                Assert.Matches(@"LineSeries \(y 32\.6 to 42\.8\): \S+ 08:00 37\.6, \S+ 08:00 37\.8\n", screen);
                var chart = Assert.IsType<XFDataChart>(((ContentPage)AppSession.Top()).Content);
                var lines = chart.Series.Cast<CategorySeries>().ToList();
                // Four series: two flat lines for the low and high ends of the normal range, one
                // line of readings and a PointSeries.
                Assert.Equal(4, lines.Count);
                // Local helper reading the plotted values of series i as decimals.
                decimal[] Values(int i) => lines[i].ItemsSource.Cast<SignData>().Select(p => p.Value).ToArray();
                Assert.Equal(new[] { 36.0m, 36.0m }, Values(0));   // normal range, low
                Assert.Equal(new[] { 37.3m, 37.3m }, Values(1));   // normal range, high
                Assert.Equal(new[] { 37.6m, 37.8m }, Values(2));
                Assert.IsType<PointSeries>(lines[3]);
                var y = lines[2].YAxis;
                // The axis limits are compared as doubles to three decimal places.
                Assert.Equal(32.6, y.MinimumValue, 3);
                Assert.Equal(42.8, y.MaximumValue, 3);

                s.Do("back");
                // The fourth circle opens blood pressure, whose chart has reading series at
                // indexes 4 and 5.
                s.Do("tap " + s.Find("(ShapeView)", 3));
                var bp = ((XFDataChart)((ContentPage)AppSession.Top()).Content).Series.Cast<CategorySeries>().ToList();
                Assert.Equal(new[] { 147m, 115m }, bp[4].ItemsSource.Cast<SignData>().Select(p => p.Value).ToArray());   // the patient's readings only
                Assert.Equal(new[] { 71m, 83m }, bp[5].ItemsSource.Cast<SignData>().Select(p => p.Value).ToArray());
                // The axis range must be non-empty.
                Assert.True(bp[4].YAxis.MinimumValue < bp[4].YAxis.MaximumValue);

                // no normal range for the sign: the readings are still drawn
                s.Do("back");
                // With the normal range removed for 呼吸, the third circle's chart still draws the
                // two readings.
                s.Server.Store.T("signRanges").RemoveAll(r => (string)r["VitalSign"] == "呼吸");
                Assert.Matches(@"LineSeries \(y 11 to 23\): \S+ 08:00 18, \S+ 08:00 16\n", s.Do("tap " + s.Find("(ShapeView)", 2)));
            }
        }

        [Fact]
        public void TemperatureChartAndNursingPagesOpenTheNursingSystem()
        {
            using (var s = InPatient("黄涛磊"))
            {
                // the patient sits after '#!' in the address: the nursing system's script moves it to the query
                var chart = s.Tap("体温单");
                Assert.Contains("== 体温单 (WebViewShow) ==", chart);
                Assert.Contains("床号 03 住院号 100203", chart);
                s.Do("back");
                var nursing = s.Tap("button 护理");
                Assert.Contains("== 护理文书 (WebViewShow) ==", nursing);
                Assert.Contains("护理记录 黄涛磊", nursing);
            }
        }

        [Fact]
        public void OrdersBySegmentToolbarAndDateRange()
        {
            using (var s = InPatient("黄涛磊"))
            {
                // Removing the frequency checks that such an order is still listed.
                Row(s, "advices", "GroupId", "G20").Remove("Frequency");   // an order without a frequency
                var longTerm = s.Tap("医嘱");
                Assert.Equal(2, Rows(longTerm));                       // running groups only
                Assert.Contains("阿托伐他汀钙片", longTerm);             // grouped with 阿司匹林
                var temp = s.Tap("button 临时");
                Assert.Equal(2, Rows(temp));                            // executed today
                // Toolbar 1 offers time ranges; 全部 shows a date range starting seven days back and
                // four temporary orders.
                s.Do("toolbar 1");
                var all = s.Do("answer 全部");
                Assert.Contains("date " + System.DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd"), all);
                Assert.Equal(4, Rows(all));
                s.Tap("button 长期");
                s.Do("toolbar 1");
                // For long-term orders 全部 over the default seven days finds none; moving the start
                // to thirty days back brings three.
                Assert.Equal(0, Rows(s.Do("answer 全部")));
                var range = s.Do("type " + s.Find("date ") + " " + System.DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"));
                Assert.Equal(3, Rows(range));
                Assert.Contains("硫酸氢氯吡格雷片", range);               // stopped, shown under 全部
                // The second date field is the end; setting it to 25 days back still keeps three
                // rows, so orders on that day count.
                var ending = s.Do("type " + s.Find("date ", 1) + " " + System.DateTime.Today.AddDays(-25).ToString("yyyy-MM-dd"));
                Assert.Equal(3, Rows(ending));                          // the chosen last day is in the range
                Assert.Contains("出院带药", s.Tap("button 出院"));
            }
        }

        [Fact]
        public void MedicalRecordsOldAndVersionFivePages()
        {
            using (var s = InPatient("黄涛磊"))
            {
                // a second kind of record with a title that 会诊记录 has too
                var kind = (JsonObject)Row(s, "docTypes", "Code", "C0101").DeepClone();
                kind["Code"] = "E0101";
                kind["FullName"] = "外院会诊";
                s.Server.Store.T("docTypes").Add(kind);
                var record = (JsonObject)Row(s, "documents", "IDentity", "D00011").DeepClone();
                record["DocumentCode"] = "E0101";
                s.Server.Store.T("documents").Add(record);
                var old = s.Tap("病历");
                Assert.Contains("(PatientInMedicalRecord) ==", old);
                // The old-style page lists each record kind with its document count.
                Assert.Contains("病程记录 | 22", old);
                Assert.Contains("会诊申请单 | 会诊申请单", s.Tap("外院会诊 | 1"));
                s.Tap("病程记录 | 22");
                var course = s.Tap("日常病程记录 |");
                Assert.Contains("黄涛磊*日常病程记录 (PatientInMedicalRecordCourse)", course);
                // Course records page 20 at a time; scrolling adds one more.
                Assert.Equal(20, Rows(course));
                Assert.Equal(21, Rows(s.Do("scroll 1")));
                s.Do("back");
                Assert.Contains("(WebViewShow)", s.Tap("首次病程记录 |"));
                s.Do("back");
                s.Tap("住院病历 | 1");
                Assert.Contains("主诉 | 胸闷气促3天", s.Tap("住院病历 | 住院病历"));
                // a copy cached more than five minutes ago is fetched again; a server failure (500) says so
                var chief = s.Server.Store.T("elements").First(e => (string)e["PatId"] == "100203");
                chief["ElementContent"] = "胸闷气促5天";
                s.Do("back");
                Age("GetEmrElement_100203");
                Assert.Contains("主诉 | 胸闷气促5天", s.Tap("住院病历 | 住院病历"));
                chief["ElementContent"] = double.NaN; // the server cannot write it
                s.Do("back");
                Age("GetEmrElement_100203");
                Assert.Contains("数据获取异常", s.Tap("住院病历 | 住院病历"));
                s.Do("back");
                s.Do("back");
                s.Do("back");
                s.Tap("林磊静");
                // This patient's records use the version-five page type, whose course list can
                // merge all entries into one web view.
                var v5 = s.Tap("病历");
                Assert.Contains("(PatientInMedicalRecord5) ==", v5);
                s.Tap("病程记录 | 2");
                var merged = s.Tap("合并显示病程录");
                Assert.Contains("林磊静-病程录 (WebViewShow)", merged);
                Assert.Contains("首次病程记录", merged);
                s.Do("back");
                s.Tap("日常病程记录 |");
                var doc = s.Tap("日常病程记录(");
                Assert.Contains("林磊静-病历详情 (WebViewShow)", doc);
                Assert.Contains("继续当前治疗（8）", doc);
            }

            // makes the app's cached copy under key six minutes older
            void Age(string key)
            {
                // Reaches the private entries dictionary of Akavache's in-memory cache by
                // reflection; this only works while BlobCache.Secure is an InMemoryBlobCache, as
                // GetValue rejects other types.
                var entries = (System.Collections.IDictionary)typeof(Akavache.InMemoryBlobCache).GetField("entries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Akavache.BlobCache.Secure);
                var entry = (Tuple<string, DateTimeOffset>)entries[key];
                // Replaces the entry with one that keeps Item1 and has Item2 six minutes earlier,
                // so the five-minute lifetime counts as passed.
                entries[key] = Tuple.Create(entry.Item1, entry.Item2.AddMinutes(-6));
            }
        }

        [Fact]
        public void ReportsBySegmentWithPagingOpenSignedPages()
        {
            using (var s = InPatient("黄涛磊"))
            {
                var lab = s.Tap("报告");
                Assert.Equal(20, Rows(lab));
                // The first page has 20 lab reports; the scroll loads the remaining two.
                Assert.Equal(22, Rows(s.Do("scroll 1")));
                Assert.Equal(4, Rows(s.Tap("button 检查")));
                var micro = s.Tap("button 微生物");
                Assert.Equal(2, Rows(micro));
                // A microbiology item opens its signed detail in a web view with organism, drug
                // and result.
                var page = s.Tap("痰培养");
                Assert.Contains("黄涛磊*微生物详情 (WebViewShow)", page);
                Assert.Contains("肺炎克雷伯菌 氨苄西林 耐药", page);
            }
        }

        [Fact]
        public void MemosListAndDetailWithImages()
        {
            using (var s = InPatient("黄涛磊"))
            {
                var list = s.Tap("多媒体便签");
                // The memo list offers no 新建 entry; it lists shared memos and the user's own
                // private memo.
                Assert.DoesNotContain("新建", list);
                Assert.Contains("查房记录", list);
                Assert.Contains("家属沟通", list);                 // own private memo
                var detail = s.Tap("查房记录");
                Assert.Contains("== 便签详情 (PatientInMemoDetail) ==", detail);
                Assert.Contains("术后切口愈合良好", detail);
                // An image path in the memo opens in a web view page.
                var image = s.Tap("/uploads/memo/1.png");
                Assert.Contains("== 图片 (WebViewShow) ==", image);
                Assert.Contains("/uploads/memo/1.png", image);
            }
        }

        [Fact]
        public void ShiftHandoverFollowsTheDepartmentPicker()
        {
            using (var s = Menu())
            {
                var page = s.Tap("我的交接班");
                Assert.Contains("交接班 心内科", page);
                // Choosing 急诊科 in the toolbar picker relabels the toolbar and reloads the handover
                // for that department only.
                s.Do("toolbar 1");
                var er = s.Do("answer 急诊科");
                Assert.Contains("[T1] 急诊科", er);
                Assert.Contains("交接班 急诊科", er);
                Assert.DoesNotContain("交接班 心内科", er);
            }
        }
    }
}
