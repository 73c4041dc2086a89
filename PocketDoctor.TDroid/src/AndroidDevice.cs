/*
 * Supplies the XLabs device services on Android. A device object creates its display, phone
 * service and media picker once, as get-only properties, and returns null for the microphone and
 * the file manager. Screen size is read from the application context's display metrics on every
 * access rather than stored. Photos come from CrossMedia and are reopened as XLabs MediaFile
 * streams, and a null result turns into a cancelled task.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Media.Plugin;
using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Platform.Services;
using XLabs.Platform.Services.IO;
using XLabs.Platform.Services.Media;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// XLabs 的 Android 设备：屏幕、电话和相机/相册。没有麦克风和文件管理（为 null）
    /// </summary>
    public class AndroidDevice : IDevice
    {
        public IDisplay Display { get; } = new AndroidDisplay();
        public IPhoneService PhoneService { get; } = new AndroidPhoneService();
        public IMediaPicker MediaPicker { get; } = new AndroidMediaPicker();
        public IAudioStream Microphone { get { return null; } }
        public IFileManager FileManager { get { return null; } }
    }

    /// <summary>
    /// 屏幕大小（像素）
    /// </summary>
    public class AndroidDisplay : IDisplay
    {
        public int Width { get { return Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels; } }
        public int Height { get { return Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels; } }
    }

    /// <summary>
    /// 打电话：直接拨出号码
    /// </summary>
    public class AndroidPhoneService : IPhoneService
    {
        public void DialNumber(string number)
        {
            // Forms.Context is the activity that MainActivity passed to Forms.Init. ActionCall
            // dials at once without a confirmation screen; the number is appended to "tel:"
            // unchanged, so "123" becomes tel:123.
            Forms.Context.StartActivity(new Intent(Intent.ActionCall, Android.Net.Uri.Parse("tel:" + number)));
        }
    }

    /// <summary>
    /// 相机和相册：由 Media 插件（CrossMedia）取得照片；用户取消时任务为取消状态
    /// </summary>
    public class AndroidMediaPicker : IMediaPicker
    {
        public async Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options) { return Open(await CrossMedia.Current.TakePhotoAsync(new Media.Plugin.Abstractions.StoreCameraMediaOptions())); }
        public async Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options) { return Open(await CrossMedia.Current.PickPhotoAsync()); }
        /// <summary>
        /// Returns a task that is already cancelled, so awaiting it always throws
        /// TaskCanceledException.
        /// </summary>
        public Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options) { return Task.FromCanceled<MediaFile>(new System.Threading.CancellationToken(true)); }

        /// <summary>
        /// When this throws TaskCanceledException inside the async callers, their returned task
        /// ends in the Canceled state rather than Faulted.
        /// </summary>
        static MediaFile Open(Media.Plugin.Abstractions.MediaFile file)
        {
            if (file == null)
                throw new TaskCanceledException();
            // The file is reopened for reading from its path, and the resulting stream is handed
            // to the XLabs MediaFile that the caller receives.
            return new MediaFile(file.Path, File.OpenRead(file.Path));
        }
    }
}
