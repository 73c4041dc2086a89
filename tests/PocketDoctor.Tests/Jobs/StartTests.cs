using System;
using System.IO;
using System.Threading;
using PocketDoctor.StandIn;
using Ralnerex.Core;
using Xunit;

namespace PocketDoctor.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void FreshDeviceShowsLoginOverHomeAndLogsIn()
        {
            using (var s = new AppSession())
            {
                // A new session starts with no login, so the login page is the first screen.
                Assert.Contains("== 登录 (LoginPage) ==", s.Screen);
                s.Type("用户名", "zhangsan");
                s.Type("密码", "Test@1234");
                var screen = s.Tap("登录");
                // the toast of the notificator that MainActivity registers
                Assert.Contains("toast: 操作 success: 登录成功", screen);
                Assert.Contains("(HomePage) ==", screen);
                // the back key on the home page closes the app (AppGlobal.IsExist)
                Assert.Contains("(the app is closed)", s.Do("back"));
            }
        }

        [Fact]
        public void PasscodeSetAtTheFirstStartLocksOnResumeAfterFiveSecondsAndUnlocksWithTheRightCodeOnly()
        {
            // Resets the static last-resume time so the first start is not treated as a resume of
            // an earlier test's process.
            AppGlobal.lastResume = default(DateTime); // as in a new process
            var folder = Path.Combine(Path.GetTempPath(), "pd-lock-" + Guid.NewGuid().ToString("N"));
            // The server's log writer is TextWriter.Null, so its output is discarded.
            using (var server = HospitalServer.Server.Start(0, null, TextWriter.Null))
            {
                using (var device = new AndroidDevice(server.BaseAddress, folder))
                {
                    device.Start();
                    Assert.Contains("-- lock: 输入你的屏幕安全码 --", device.Screen);
                    // The first code entered only brings up the confirmation prompt; the lock is
                    // set once the same code is entered a second time.
                    Assert.Contains("-- lock: 请重复确认你的屏幕安全码 --", device.Execute("passcode 1234"));
                    Assert.StartsWith("== ", device.Execute("passcode 1234"));
                    device.Execute("sleep");
                    // A resume right after sleep does not lock, because five seconds have not
                    // passed.
                    Assert.StartsWith("== ", device.Execute("resume"));
                    device.Execute("sleep");
                    // Waits slightly over five seconds so the next resume is past the threshold.
                    Thread.Sleep(5100);
                    Assert.Contains("-- lock: 输入你的屏幕安全码 --", device.Execute("resume"));
                    Assert.Contains("-- lock: 重试 --", device.Execute("passcode 4321"));
                    // Back on the lock screen does not dismiss it; the retry prompt stays.
                    Assert.Contains("-- lock: 重试 --", device.Execute("back"));
                    Assert.StartsWith("== ", device.Execute("passcode 1234"));
                }
                // a restart with the passcode kept locks at once
                using (var device = new AndroidDevice(server.BaseAddress, folder))
                {
                    device.Start();
                    Assert.Contains("-- lock: 输入你的屏幕安全码 --", device.Screen);
                    Assert.StartsWith("== ", device.Execute("passcode 1234"));
                    // turning the lock off removes the passcode
                    var lockService = new PocketDoctor.TDroid.LockService_Android();
                    lockService.Disable();
                    Assert.False(lockService.HasPassCode());
                }
            }
            // Removed only after both devices are disposed.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void PushMessagesShowTheListenersDialogAndTheRegistrationIdIsThePushTokenAfterARestart()
        {
            using (var s = new AppSession())
            {
                // A bare JSON payload shows its ExtraAlert text in a dialog.
                Assert.Contains("-- dialog: 通知 --\n新消息\n", s.Do("push {\"ExtraAlert\":\"新消息\",\"ExtraNotificationId\":3}"));
                s.Do("back");
                // With an action name before the JSON, ExtraExtra is the dialog text.
                Assert.Contains("-- dialog: 通知 --\n会诊申请\n", s.Do("push ActionMessageReceived {\"ExtraExtra\":\"会诊申请\"}"));
                s.Do("back");
                s.Do("push ActionRegistrationId {\"ExtraRegistrationId\":\"1a0018970a8b7c\"}");
                // The first device must be disposed before a second one starts on the same data
                // folder.
                s.Device.Dispose();
                using (var device = new AndroidDevice(s.Server.BaseAddress, s.DataFolder))
                {
                    device.Start();
                    Assert.Equal("1a0018970a8b7c", CrossPushNotification.Current.Token);
                }
            }
        }
    }
}
