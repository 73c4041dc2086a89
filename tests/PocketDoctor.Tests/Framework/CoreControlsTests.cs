/*
 * Drives two shared controls on an initialised Android Forms host. A segment control reports the
 * index of the chosen segment. A web view loads a URL, raw HTML or a bundled file. The web test
 * serves one request from a local listener and pumps the main loop until each view raises
 * LoadFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Ralnerex.Core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace PocketDoctor.Tests.Framework
{
    public class CoreControlsTests
    {
        public CoreControlsTests()
        {
            // xUnit builds the class anew for every test, so Forms is initialised before each one.
            Forms.Init(new Activity(), null);
        }

        [Fact]
        public void SegmentControlRaisesTheIndexOfTheTappedOrSetSegment()
        {
            var segments = new SegmentControl { TintColor = Color.FromHex("#1DCBF0") };
            foreach (var title in new[] { "长期", "临时", "出院" })
                segments.AddSegment(title);
            // Selecting before subscribing keeps the initial choice out of the recorded indexes.
            segments.SelectedSegment = 0;
            var raised = new List<int>();
            segments.SelectedSegmentChanged += (sender, index) => raised.Add(index);

            var buttons = ((StackLayout)segments.Content).Children.Cast<Button>().ToList();
            Assert.Equal(new[] { "长期", "临时", "出院" }, buttons.Select(b => b.Text));
            // Tapping the third button and setting the index in code both raise the event, giving
            // 2 then 1; the selected button's text turns white.
            buttons[2].SendClicked();
            segments.SelectedSegment = 1;

            Assert.Equal(new[] { 2, 1 }, raised);
            Assert.Equal(Color.White, buttons[1].TextColor);
        }

        static Task WhenLoaded(ContentWebView web)
        {
            bool finished = false;
            // The handler is attached before the caller sets any source, so a quick load is not
            // missed.
            web.LoadFinished += (o, e) => finished = true;
            // LoadFinished is raised on the main thread: its loop is pumped here
            return Task.Run(() =>
            {
                // Pumps in one-second slices for up to twenty seconds; if the event never comes,
                // the assertion fails the test.
                for (var end = DateTime.UtcNow.AddSeconds(20); !finished && DateTime.UtcNow < end;)
                    MainLooper.RunUntilIdle(TimeSpan.FromSeconds(1));
                Assert.True(finished);
            });
        }

        [Fact]
        public async Task ContentWebViewLoadsTheUrlWithTheTokenSetAfterItAndFinishesEvenWhenTheLoadFails()
        {
            // Port 0 lets the system pick a free port, which is read and then released for the
            // HTTP listener.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/Mobile/TS";
            port.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url.Substring(0, url.LastIndexOf("/Mobile")) + "/");
            listener.Start();
            // Answers a single request by echoing its Authorization header and user agent into the
            // page.
            var served = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var body = Encoding.UTF8.GetBytes("<html><body>" + context.Request.Headers["Authorization"] + "|" + context.Request.UserAgent + "</body></html>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });

            var web = new ContentWebView();
            var loaded = WhenLoaded(web);
            web.Url = url;
            // The token and the user-agent flag are set after Url, yet the echoed page shows both,
            // so the request carries them.
            web.FakeWeChat = true;
            web.Token = "Bearer abc";
            await loaded;
            await served;
            listener.Stop();
            // The fetched HTML is shown as an HTML source whose base URL is the requested address.
            var page = Assert.IsType<HtmlWebViewSource>(web.Source);
            Assert.Equal(url, page.BaseUrl);
            Assert.Contains("Bearer abc|", page.Html);
            Assert.Contains("MicroMessenger", page.Html);

            var failed = new ContentWebView();
            loaded = WhenLoaded(failed);
            failed.Token = "Bearer abc";
            // The listener is stopped by now, so this load fails and the view shows its failure
            // page.
            failed.Url = url;
            await loaded;
            Assert.Contains("网页加载失败", ((HtmlWebViewSource)failed.Source).Html);

            var html = new ContentWebView();
            loaded = WhenLoaded(html);
            html.HtmlStr = "<html><body>护理记录</body></html>";
            await loaded;

            var local = new ContentWebView();
            loaded = WhenLoaded(local);
            // A local file is mapped to a URL in the Android asset folder.
            local.LocalFile = "html/a.html";
            await loaded;
            Assert.Equal("file:///android_asset/html/a.html", ((UrlWebViewSource)local.Source).Url);
        }
    }
}
