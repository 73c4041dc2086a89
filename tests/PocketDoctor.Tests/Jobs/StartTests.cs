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
                Assert.Contains("== 登录 (LoginPage) ==", s.Screen);
                s.Type("用户名", "zhangsan");
                s.Type("密码", "Test@1234");
                var screen = s.Tap("登录");
                Assert.Contains("登录成功", screen);
                Assert.Contains("(HomePage) ==", screen);
            }
        }
    }
}
