/*
 * Drives the app through scripted sessions against a test hospital server. Each session types into
 * named fields, taps buttons and returns the resulting screen text, which the tests search for
 * page names and messages. LogIn fills and submits the login form. Restart closes the device and
 * opens a new session on the same data folder. ResetPassword completes a reset with a code read
 * from the server's store. The restart tests show what carries over: the stored token, a forced
 * reset and a push registration.
 */
using System;
using Acr.Settings;
using Xunit;

namespace PocketDoctor.Tests.Jobs
{
    using App = global::PocketDoctor.App;

    /// <summary>Account jobs (A1-A8): log in, passwords, log out, the Me page, restarts and tokens.</summary>
    public class AccountTests
    {
        // Quits the app and starts it again on the same data folder (against another server if given).
        static AppSession Restart(AppSession s, HospitalServer.Server server = null)
        {
            // The old device is disposed before the new session starts on the same data folder;
            // with no server given, the same server is reused.
            s.Device.Dispose();
            return new AppSession(server ?? s.Server, s.DataFolder);
        }

        static AppSession LogIn(string user, string password, AppSession s = null)
        {
            // A new session is created when none is passed; an existing one continues from
            // whatever screen it shows.
            s = s ?? new AppSession();
            s.Type("用户名", user);
            s.Type("密码", password);
            s.Tap("登录");
            return s;
        }

        static string ToMe(AppSession s)
        {
            s.Do("menu");
            // Returns the screen text after the pick, which callers read as the Me page.
            return s.Do("pick 2 2");
        }

        // ForgetPwd then ReSetPwd, with the code the server issued for the user's phone.
        static string ResetPassword(AppSession s, string phone, string code, string password)
        {
            s.Type("手机号", phone);
            s.Tap("获取验证");
            // The code is read from the server's store under the given key.
            s.Type("验证码", s.Server.Store.Code(code));
            s.Tap("下一步");
            s.Type("新密码", password);
            s.Type("再次输入", password);
            // Returns the screen after the last tap, so callers can see where the reset leads.
            return s.Tap("重置密码");
        }

        [Fact]
        public void A1_LogInChecksTheFieldsAndStoresTheUser()
        {
            using (var s = new AppSession())
            {
                // The user name is checked before the password, and a wrong password opens a
                // dialog that must be answered before typing again.
                Assert.Contains("用户名不能为空", s.Tap("登录"));
                s.Type("用户名", "zhangsan");
                Assert.Contains("密码不能为空", s.Tap("登录"));
                s.Type("密码", "wrong");
                Assert.Contains("-- dialog: 登录失败 --", s.Tap("登录"));
                s.Do("answer 确定");
                s.Type("密码", "Test@1234");
                var screen = s.Tap("登录");
                Assert.Contains("登录成功", screen);
                Assert.Contains("(HomePage) ==", screen);
                // A successful login stores the user, token, menus and two departments, and writes
                // the user name and needChangePassword to the settings.
                Assert.Equal("张三", App.Database.GetUserInfo()[0].Name);
                Assert.NotEmpty(App.Database.GetToken());
                Assert.NotEmpty(App.Database.GetUserMenu());
                Assert.Equal(2, App.Database.GetUserDept().Count);
                Assert.Equal("zhangsan", Settings.Local.Get("username", ""));
                Assert.Equal("0", Settings.Local.Get("needChangePassword", ""));
                Assert.StartsWith("5 ", (string)s.Server.Store.FindUser("zhangsan")["Device"]);   // devtype 5: Android
            }
        }

        [Fact]
        public void A1_SecurityCodeBranchAddsTheCodeField()
        {
            using (var s = LogIn("zhaoliu", "Zhao@2020"))
            {
                // This user gets a risk dialog first; once it is answered, the code field takes
                // the code the server issued under risk:1004.
                Assert.Contains("帐号存在风险，请查看微信企业号中安全验证码", s.Screen);
                s.Do("answer 确定");
                s.Type("验证码", s.Server.Store.Code("risk:1004"));
                var screen = s.Tap("登录");
                Assert.Contains("登录成功", screen);
                Assert.Contains("(HomePage) ==", screen);
            }
        }

        [Fact]
        public void A2_CancelClearsTheLoginForm()
        {
            using (var s = new AppSession())
            {
                s.Type("用户名", "zhangsan");
                s.Type("密码", "Test@1234");
                // Cancel leaves both entries empty in the screen text.
                var screen = s.Tap("取消");
                Assert.Contains("entry \"用户名\": \n", screen);
                Assert.Contains("entry \"密码\": \n", screen);
            }
        }

        [Fact]
        public void A3_WeChatLoginAnswersNotSignedInAndChangesNothing()
        {
            using (var s = new AppSession())
            {
                var before = s.Screen;
                // The screen text is unchanged and no token is set.
                Assert.Equal(before, s.Tap("微信登录"));
                Assert.Equal("", AppGlobal.Token);
            }
        }

        [Fact]
        public void A4_ForgottenPasswordIsResetWithTheServersCode()
        {
            using (var s = new AppSession())
            {
                s.Tap("忘记密码");
                // The phone number is checked for presence, then for format, before a code is
                // sent.
                Assert.Contains("手机号为空", s.Tap("获取验证"));
                s.Type("手机号", "1380000");
                Assert.Contains("手机号格式不正确", s.Tap("获取验证"));
                s.Type("手机号", "13800000002");
                Assert.Contains("验证码已发送到微信企业号", s.Tap("获取验证"));
                System.Threading.Thread.Sleep(1100);   // the countdown shows from its first tick, a second later
                // Refreshes the screen so the counting-down button can be found by its text.
                s.Do("screen");
                Assert.DoesNotContain("验证码已发送", s.Tap("秒"));   // counting down: no second request
                s.Type("验证码", "000000");
                // A wrong code is rejected before the real one from the server is used.
                Assert.Contains("验证码错误或已过期", s.Tap("下一步"));
                s.Type("验证码", s.Server.Store.Code("sms:1002"));
                s.Tap("下一步");
                s.Type("新密码", "abc");
                s.Type("再次输入", "abd");
                // Mismatched entries are rejected first; matching entries only three characters
                // long then fail the 8 to 16 length rule.
                Assert.Contains("两次密码不一致", s.Tap("重置密码"));
                s.Type("再次输入", "abc");
                Assert.Contains("密码格式不正确，8~16个字符", s.Tap("重置密码"));
                // Spaces and symbols are accepted; the reset returns to the login page, where the
                // new password works.
                s.Type("新密码", "New pw+1%x");
                s.Type("再次输入", "New pw+1%x");
                Assert.Contains("== 登录 (LoginPage) ==", s.Tap("重置密码"));
                Assert.Contains("登录成功", LogIn("lisi", "New pw+1%x", s).Screen);
                // The server out of reach: the next step says the reset failed.
                ToMe(s);
                s.Tap("退出登录");
                s.Do("answer 确定");
                s.Tap("忘记密码");
                s.Type("手机号", "13800000002");
                s.Type("验证码", "123456");
                // A code is typed without requesting one, and the server is stopped before the
                // step that checks it.
                s.Server.Stop();
                Assert.Contains("密码重置失败", s.Tap("下一步"));
            }
        }

        [Fact]
        public void A5_WeakPasswordForcesAResetAlsoAfterARestart()
        {
            var s = LogIn("wangwu", "12345678");
            // A weak password lands on the reset page, and going back only shows the warning.
            Assert.Contains("== 重置密码 (ForgetPwd) ==", s.Screen);
            Assert.Contains("您的密码强度过低，需要重置密码", s.Do("back"));
            // The forced reset survives a restart, and completing it there leads straight to the
            // home page.
            s = Restart(s);
            using (s)
            {
                Assert.Contains("== 重置密码 (ForgetPwd) ==", s.Screen);
                Assert.Contains("(HomePage) ==", ResetPassword(s, "13800000003", "sms:1003", "Wang@2024"));
                Assert.Equal("0", Settings.Local.Get("needChangePassword", ""));
            }
        }

        [Fact]
        public void A5_ResetAfterLoginReturnsToLoginForTheNewPassword()
        {
            using (var s = LogIn("wangwu", "12345678"))
            {
                // A reset in the same session after login returns to the login page instead, where
                // the new password then logs in.
                Assert.Contains("== 登录 (LoginPage) ==", ResetPassword(s, "13800000003", "sms:1003", "Wang@2024"));
                Assert.Contains("(HomePage) ==", LogIn("wangwu", "Wang@2024", s).Screen);
            }
        }

        [Fact]
        public void A6_A7_LogOutFromMeClearsUserDataAndShowsLogin()
        {
            using (var s = LogIn("zhangsan", "Test@1234"))
            {
                var me = ToMe(s);
                Assert.Contains("[1] 张三", me);
                Assert.Contains("button 退出登录", me);
                // Logging out asks for confirmation; answering clears the token and user info but
                // keeps the user name in its field.
                Assert.Contains("确定退出? 清除用户数据", s.Tap("退出登录"));
                var login = s.Do("answer 确定");
                Assert.Contains("== 登录 (LoginPage) ==", login);
                Assert.Contains("entry \"用户名\": zhangsan", login);
                Assert.Empty(App.Database.GetToken());
                Assert.Empty(App.Database.GetUserInfo());
                Assert.Equal("", AppGlobal.Token);
                // Back on the Me page, the header and button show the signed-out state.
                me = s.Do("back");
                Assert.Contains("[1] 未登录", me);
                Assert.Contains("button 登录", me);
            }
        }

        [Fact]
        public void A8_PersonalMessagesNeedLogin()
        {
            using (var s = new AppSession())
            {
                ToMe(s);
                // Without a login, the tap redirects to the login page with a message; after
                // logging in, the same tap opens the messages page.
                var login = s.Tap("个人消息");
                Assert.Contains("用户未登录或授权过期", login);
                Assert.Contains("== 登录 (LoginPage) ==", login);
                LogIn("zhangsan", "Test@1234", s);
                var page = s.Tap("个人消息");
                Assert.Contains("== 个人消息 (WebViewShow) ==", page);
                Assert.Contains("院内通知", page);
                Assert.DoesNotContain("未登录", page);
            }
        }

        [Fact]
        public void RestartWhileLoggedInUsesTheStoredToken()
        {
            // The token stored before the restart is enough to open the home page and pages that
            // need authorisation.
            var s = Restart(LogIn("zhangsan", "Test@1234"));
            using (s)
            {
                Assert.Contains("(HomePage) ==", s.Screen);
                Assert.DoesNotContain("LoginPage", s.Screen);
                ToMe(s);
                Assert.DoesNotContain("未登录", s.Tap("个人消息"));
            }
        }

        [Fact]
        public void UnknownTokenOpensTheLoginPage()
        {
            var first = LogIn("zhangsan", "Test@1234");
            // The second server does not know the first session's token; the using block disposes
            // the first server at the end.
            var other = HospitalServer.Server.Start(0, null, System.IO.TextWriter.Null);
            using (first.Server)
            using (var s = Restart(first, other))
            {
                s.Do("menu");
                s.Do("pick 2 1");
                // The request made here is rejected, which sends the app to the login page with
                // the expiry message.
                var screen = s.Do("toolbar 2");
                Assert.Contains("用户未登录或授权过期", screen);
                Assert.Contains("== 登录 (LoginPage) ==", screen);
            }
        }

        [Fact]
        public void PushRegistrationIsSentAsPushtokenAtTheNextLogin()
        {
            var s = new AppSession();
            // The registration arrives before any login and outlives a restart; the next login
            // puts it at the end of the device entry.
            s.Do("push ActionRegistrationId {\"ExtraRegistrationId\":\"reg-4711\"}");
            using (s = LogIn("zhangsan", "Test@1234", Restart(s)))
            {
                Assert.EndsWith(" reg-4711", (string)s.Server.Store.FindUser("zhangsan")["Device"]);
            }
            using (s = new AppSession())   // registered while the app runs, then logged in
            {
                // Registered during the run, then logged in: the same id still reaches the server.
                s.Do("push ActionRegistrationId {\"ExtraRegistrationId\":\"reg-4712\"}");
                LogIn("zhangsan", "Test@1234", s);
                Assert.EndsWith(" reg-4712", (string)s.Server.Store.FindUser("zhangsan")["Device"]);
            }
        }
    }
}
