using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PocketDoctor.Tests.Framework
{
    /// <summary>
    /// Test-only Xamarin.Forms platform for DependencyService and Device.BeginInvokeOnMainThread,
    /// set by each test that uses it (a device that ran before leaves its own, whose main loop runs only with the device).
    /// </summary>
    class TestPlatformServices : IPlatformServices
    {
        static readonly object gate = new object();

        public static void Init()
        {
            lock (gate)
            {
                Device.PlatformServices = new TestPlatformServices();
            }
        }

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public void BeginInvokeOnMainThread(Action action) => Task.Run(action);
        public Assembly[] GetAssemblies() => new Assembly[0];
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
    }
}
