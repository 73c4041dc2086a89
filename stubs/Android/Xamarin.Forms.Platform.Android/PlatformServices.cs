// Stand-in for the platform services that Xamarin.Forms' Android platform gives to Xamarin.Forms core
// (Device.PlatformServices, Device.Info, system resources, isolated storage, animation ticker), running headless:
// the main thread is the device program's UI thread (MainLooper), files live in the app's data folder.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired { get { return !MainLooper.IsMainThread; } }

        /// <summary>
        /// Always Light in this stub, whatever the device's night mode. Xamarin.Forms' Android
        /// platform reads the theme from the activity's configuration.
        /// </summary>
        public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }

        public string RuntimePlatform { get { return Device.Android; } }

        public void BeginInvokeOnMainThread(Action action) { MainLooper.Post(action); }

        public void StartTimer(TimeSpan interval, Func<bool> callback) { MainLooper.StartTimer(interval, callback); }

        public Ticker CreateTicker() { return new AndroidTicker(); }

        public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }

        public string GetHash(string input) { return GetMD5Hash(input); }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) { return Color.Default; }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(uri, cancellationToken);
                if (!response.IsSuccessStatusCode)
                    return null;
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync(cancellationToken));
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() { return new AppStorage(); }

        // Device.OpenUri: Android starts a VIEW intent for the address.
        public void OpenUriAction(Uri uri)
        {
            Forms.Context.StartActivity(new Intent("android.intent.action.VIEW", global::Android.Net.Uri.Parse(uri.ToString())));
        }

        // Xamarin.Forms' Android platform does not quit the application either.
        public void QuitApplication() { }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Nothing is measured here: every native view gets a zero size. Xamarin.Forms' Android
            // platform measures the view's native renderer within the given constraints.
            return new SizeRequest(Size.Zero);
        }
    }

    // A phone of 360 x 640 dp at density 3.
    class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// These sizes are fixed and never change. The Android platform's device info reads the
        /// display metrics and updates them when the device rotates.
        /// </summary>
        public override Size PixelScreenSize { get { return new Size(1080, 1920); } }
        public override Size ScaledScreenSize { get { return new Size(360, 640); } }
        public override double ScalingFactor { get { return 3; } }
    }

    // Asked for by every Application's constructor; the device program hooks in there (Forms.ApplicationCreating).
    class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            Forms.OnApplicationCreating();
            return new ResourceDictionary();
        }
    }

    // There is no screen to animate: animations finish at once.
    class AndroidTicker : Ticker
    {
        public override bool SystemEnabled { get { return false; } }
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    // The application's isolated storage: a folder in the app's data folder.
    class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".isolated-storage", path);
        }

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }

        public Task<bool> GetDirectoryExistsAsync(string path) { return Task.FromResult(Directory.Exists(Full(path))); }

        public Task<bool> GetFileExistsAsync(string path) { return Task.FromResult(File.Exists(Full(path))); }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)))); }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) { return OpenFileAsync(path, mode, access, FileShare.Read); }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
