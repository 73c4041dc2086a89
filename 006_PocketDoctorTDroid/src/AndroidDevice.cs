using Android.Content;
using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Platform.Services;
using XLabs.Platform.Services.IO;
using XLabs.Platform.Services.Media;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// XLabs 的 Android 设备：屏幕和电话。没有相机、麦克风和文件管理（为 null）
    /// </summary>
    public class AndroidDevice : IDevice
    {
        public IDisplay Display { get; } = new AndroidDisplay();
        public IPhoneService PhoneService { get; } = new AndroidPhoneService();
        public IMediaPicker MediaPicker { get { return null; } }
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
            Forms.Context.StartActivity(new Intent(Intent.ActionCall, Android.Net.Uri.Parse("tel:" + number)));
        }
    }
}
