/*
 * Drives the More page of a simulated app session through each of its entries and checks both the
 * rendered screen text and the stub server's store. Every test starts from OnMore, so each begins
 * on the ToolPageTemp page. Feedback reads the server's suggestions table directly, and WriteLog
 * drops files into the folder UtilFile reports, so tests can seed input and inspect results
 * without going through the UI. Several tests swap the static AppGlobal token or network flag to
 * force failures, then put them back before continuing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Reflection;
using System.Threading.Tasks;
using PocketDoctor.TDroid;
using Xunit;

namespace PocketDoctor.Tests.Jobs
{
    /// <summary>The More page (更多, slide-out menu): cache, feedback, update, error logs, help, about.</summary>
    public class MoreTests
    {
        /// <summary>
        /// Opens the slide-out menu and taps 更多; the assertion fails the test early if navigation
        /// did not land on ToolPageTemp, so later taps never run against the wrong page.
        /// </summary>
        static AppSession OnMore(AppSession s)
        {
            s.Do("menu");
            s.Tap("更多");
            Assert.Contains("(ToolPageTemp) ==", s.Screen);
            return s;
        }

        static JsonObject Feedback(AppSession s, string title)
        {
            // Returns the first suggestions row whose Title matches exactly; First throws if there
            // is none, so a missing row fails the test here.
            return s.Server.Store.T("suggestions").First(r => (string)r["Title"] == title);
        }

        /// <summary>
        /// Asks UtilFile for the log folder, the one whose files the 发送错误日志 entry uploads in the
        /// tests below.
        /// </summary>
        static string LogFolder() { return new UtilFile().GetLogFilePath(); }

        static string WriteLog(string name, string text)
        {
            // Overwrites any file of that name; the full path is returned so the test can check
            // later whether the upload deleted it.
            var path = Path.Combine(LogFolder(), name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ClearCacheMakesTheCachedListFetchedAgain()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                // Empties the secure blob cache first so the first fetch below goes to the server
                // rather than reading a copy left by an earlier test.
                Akavache.BlobCache.Secure.InvalidateAll();
                // 住院病历 elements of patient 100203: kept by PatientCenterApiService in the blob cache for 5 minutes.
                Func<int> fetch = () => Task.Run(() => new PatientCenterApiService().GetEmrElement("100203")).Result.Result.Count;
                // Task.Run(...).Result blocks until the async call finishes; the second Result is
                // the response's payload, whose Count is the number of elements. Example: if this
                // gives 3, the fetch after the server insert still gives 3 from the cache, and
                // only after 清除缓存 gives 4.
                int count = fetch();
                // Adds an element straight to the server store, bypassing the app, so only a fresh
                // server call can see it.
                s.Server.Store.T("elements").Add(new JsonObject { ["PatId"] = "100203", ["ElementName"] = "出院诊断", ["ElementContent"] = "心房颤动" });
                Assert.Equal(count, fetch());
                // The cache is cleared through the UI, and the returned screen must show its
                // confirmation before the recount.
                Assert.Contains("缓存清除", s.Tap("清除缓存"));
                Assert.Equal(count + 1, fetch());
            }
        }

        [Fact]
        public void FeedbackCenterListsTheUsersFeedback()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                var screen = s.Tap("反馈中心");
                Assert.Contains("(QuestionFeedBack) ==", screen);
                Assert.Contains("问题 | 问题：报告加载慢（1） | 已回复", screen);
                Assert.Contains("建议 | 建议：希望增加夜间模式（2） | 未回复", screen);
                // The first load shows items 1 and 2 with type, title and reply state, but item 21
                // only arrives when the list is scrolled to its end.
                Assert.DoesNotContain("（21）", screen);
                Assert.Contains("问题 | 问题：报告加载慢（21） | 未回复", s.Do("scroll " + s.Find("list")));
                // Scrolls once more so the list is past its first page before a detail is opened.
                s.Do("scroll " + s.Find("list"));
                // Back from a detail, the list is reloaded from its first page and pages on from there.
                s.Tap("问题：报告加载慢（1）");
                Assert.DoesNotContain("（21）", s.Do("back"));
                Assert.Contains("问题 | 问题：报告加载慢（21） | 未回复", s.Do("scroll " + s.Find("list")));
            }
        }

        [Fact]
        public void SubmitSuggestionAsksForTitleAndContent()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                s.Tap("反馈中心");
                // The first toolbar button opens the add form; on that form the same button saves,
                // so each later toolbar 1 is a save attempt.
                s.Do("toolbar 1");
                Assert.Contains("请输入标题", s.Do("toolbar 1"));
                s.Type("entry", "无法打印报告");
                Assert.Contains("请输入内容", s.Do("toolbar 1"));
                // Picker index 1 is the 建议 type, which the stored row records as MsgType 2 and the
                // list shows as 建议.
                s.Do("pick " + s.Find("picker") + " 1");
                s.Type("editor", "点击打印没有反应");
                var token = AppGlobal.Token;
                // A token the server refuses makes the save fail; the form stays filled, so after
                // the token is restored the same input saves.
                AppGlobal.Token = "Bearer expired";
                Assert.Contains("保存失败", s.Do("toolbar 1"));
                AppGlobal.Token = token;
                var screen = s.Do("toolbar 1");
                Assert.Contains("保存成功", screen);
                Assert.Contains("建议 | 无法打印报告 | 未回复 | 点击打印没有反应", screen);
                // The newest row is read with Last, relying on new suggestions being appended to
                // the table.
                var row = s.Server.Store.T("suggestions").Last();
                Assert.Equal(2, (int)row["MsgType"]);
                Assert.Equal(1001, (int)row["MemberId"]);
            }
        }

        [Fact]
        public void FeedbackShowsItsReplyAndAnUnansweredOneIsEdited()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                s.Tap("反馈中心");
                var screen = s.Tap("问题：报告加载慢（1）");
                Assert.Contains("已收到，正在处理。", screen);
                // An answered item shows its reply text and offers no 编辑 button.
                Assert.DoesNotContain("编辑", screen);
                s.Do("back");
                s.Tap("建议：希望增加夜间模式（2）");
                // On the unanswered item the toolbar opens the editor; a save with the refused
                // token fails, is retried after restoring it, and success returns to the detail
                // page with the new text.
                s.Do("toolbar 1");
                s.Type("editor", "同步时提示网络异常");
                var token = AppGlobal.Token;
                AppGlobal.Token = "Bearer expired";
                Assert.Contains("编辑失败", s.Do("toolbar 1"));
                AppGlobal.Token = token;
                screen = s.Do("toolbar 1");
                Assert.Contains("编辑成功", screen);
                Assert.Contains("(QuestionFeedBackDetail) ==", screen);
                Assert.Contains("同步时提示网络异常", screen);
                // The server row holds the edited content too, so the change was sent and not only
                // shown.
                Assert.Equal("同步时提示网络异常", (string)Feedback(s, "建议：希望增加夜间模式（2）")["Content"]);
            }
        }

        [Fact]
        public void EditOfFeedbackAnsweredMeanwhileIsRefusedWithTheServersMessage()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                s.Tap("反馈中心");
                s.Tap("建议：希望增加夜间模式（2）");
                s.Do("toolbar 1");
                // The item is marked answered on the server after the edit form opened, so the app
                // only learns of it when saving.
                Feedback(s, "建议：希望增加夜间模式（2）")["IsReply"] = true;
                s.Type("editor", "同步时提示网络异常");
                var screen = s.Do("toolbar 1");
                // The app shows the server's refusal text, stays on the edit form, and the stored
                // content keeps its seeded value.
                Assert.Contains("已回复的反馈不能修改", screen);
                Assert.Contains("(QuestionFeedBackAdd) ==", screen);
                Assert.Equal("具体描述见标题。", (string)Feedback(s, "建议：希望增加夜间模式（2）")["Content"]);
            }
        }

        [Fact]
        public void UpdateCheckReachesTheUpdateSdk()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                // The 版本更新 entry shows the update check's answer; here it reports the app as
                // current.
                Assert.Contains("当前已是最新版本", s.Tap("版本更新"));
            }
        }

        [Fact]
        public void ErrorLogsAreUploadedThenDeleted()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                var a = WriteLog("error-1.log", "crash at 10:01");
                var b = WriteLog("error-2.log", "crash at 11:30");
                Assert.Contains("日志上传完成", s.Tap("发送错误日志"));
                // Both files are removed after a successful upload.
                Assert.False(File.Exists(a) || File.Exists(b));
                // Uploaded files are found by path prefix, decoded as UTF-8 and sorted so the
                // comparison does not depend on upload order.
                var uploaded = s.Server.Store.Files.Where(f => f.Key.StartsWith("/uploads/mobile-log/"))
                    .Select(f => System.Text.Encoding.UTF8.GetString(f.Value.Data)).OrderBy(t => t);
                Assert.Equal(new[] { "crash at 10:01", "crash at 11:30" }, uploaded);
                // With the folder now empty the same entry reports that there are no logs.
                Assert.Contains("暂无日志", s.Tap("发送错误日志"));
            }
        }

        [Fact]
        public void OnlineJobsNeedNetworkAndAValidSignIn()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                // The finally block restores the static connection and login flags, which later
                // tests in the same process read.
                try
                {
                    var file = WriteLog("error-1.log", "crash at 10:01");
                    AppGlobal.IsContectedNet = false;
                    Assert.Contains("网络未连接,请设置网络", s.Tap("发送错误日志"));
                    AppGlobal.IsContectedNet = true;
                    // With an empty token the entry shows the sign-in message and navigation does
                    // not leave ToolPageTemp.
                    AppGlobal.Token = "";
                    Assert.Contains("用户未登录或授权过期", s.Tap("反馈中心"));
                    Assert.Contains("(ToolPageTemp) ==", s.Screen);
                    // An expired token: the server answers 401.
                    AppGlobal.Token = "Bearer expired";
                    var screen = s.Tap("发送错误日志");
                    Assert.Contains("用户未登录或授权过期", screen);
                    Assert.DoesNotContain("日志上传完成", screen);
                    // The refused upload leaves the log file in place.
                    Assert.True(File.Exists(file));
                    // For the feedback center the refused sign-in leads on to LoginPage; the wrong
                    // password then fails and its dialog is dismissed.
                    screen = s.Tap("反馈中心");
                    Assert.Contains("用户未登录或授权过期", screen);
                    Assert.Contains("(LoginPage) ==", screen);
                    s.Type("密码", "wrong");
                    s.Tap("登录");
                    s.Do("answer 确定");
                    Assert.DoesNotContain("LoginPage", s.Do("back"));   // a failed login leaves the sign-in expired
                }
                finally
                {
                    AppGlobal.IsContectedNet = true;
                    AppGlobal.LoginStatus = true;
                }
            }
        }

        [Fact]
        public void HelpTopicOpensItsHelpPage()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                s.Tap("帮助手册");
                var screen = s.Tap("登录");
                // The help list's 登录 topic opens a web view page titled after the topic and
                // showing its text.
                Assert.Contains("== 登录帮助手册 (WebViewShow) ==", screen);
                Assert.Contains("帐号存在风险时需输入安全验证码", screen);
            }
        }

        [Fact]
        public void AboutUsShowsTheVersion()
        {
            using (var s = OnMore(AppSession.LoggedIn()))
            {
                var screen = s.Tap("关于我们");
                Assert.Contains("(AboutUs) ==", screen);
                // The About page shows the version string the app reports.
                Assert.Contains("当前版本：V1.7.3", screen);
            }
        }
    }
}
