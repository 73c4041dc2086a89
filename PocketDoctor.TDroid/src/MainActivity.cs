/*
 * Starts the Android app and wires its services before the shared App is built. OnCreate runs in a
 * fixed order: Forms setup, DependencyService registration of the platform classes, the toast
 * plugin, an XLabs container behind the global Resolver, the push token and listener, and only
 * then LoadApplication. Because App comes last, its constructor can already reach every service.
 * Pressing Back on a root page closes the activity instead of navigating.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Toasts.Forms.Plugin.Droid;
using Ralnerex.Core;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Mvvm;

[assembly: ExportRenderer(typeof(PocketDoctor.Controls.ListViewNativeMenu), typeof(PocketDoctor.TDroid.ListViewMenuRenderer))]
[assembly: ExportRenderer(typeof(PocketDoctor.Controls.ListViewNativeTool), typeof(PocketDoctor.TDroid.ListViewNativeToolRenderer))]
[assembly: ExportRenderer(typeof(PocketDoctor.ShapeView), typeof(PocketDoctor.TDroid.ShapeRenderer))]

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 启动界面：初始化 Forms，注册各平台服务，然后加载 App
    /// </summary>
    [Activity(Label = "医院员工", MainLauncher = true)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms.Init must run before any Forms API is used. It also sets Forms.Context, which
            // the dialer and SMS services start their activities from.
            Forms.Init(this, bundle);

            // DependencyService.Register only records the type; the instance is created on the
            // first DependencyService.Get, so none of these constructors run here.
            DependencyService.Register<SQLite_Android>();
            DependencyService.Register<ClientId_Android>();
            DependencyService.Register<DevInfo_Android>();
            DependencyService.Register<ScreenshotManager_Android>();
            DependencyService.Register<SystemContact_Android>();
            DependencyService.Register<SystemSms_Android>();
            DependencyService.Register<WeiXinService_Android>();
            DependencyService.Register<SystemToast>();
            DependencyService.Register<UtilFile>();
            DependencyService.Register<UtilPicture>();
            DependencyService.Register<Scanner>();
            DependencyService.Register<SHAHelper>();
            DependencyService.Register<UpdateVersion>();
            DependencyService.Register<LockService_Android>();
            DependencyService.Register<BaseUrl_Android>();
            DependencyService.Register<SystemCamera>();
            DependencyService.Register<SystemDownloadFile>();
            DependencyService.Register<RecordAudio>();

            ToastNotificatorImplementation.Init(this);
            DependencyService.Register<ToastNotificatorImplementation>();

            // XLabs code resolves IDevice and IXFormsApp through Resolver, separately from
            // DependencyService, and each is registered as one ready-made instance. SetResolver
            // must run before anything calls Resolver.Resolve.
            var container = new SimpleContainer();
            container.Register<IDevice>(new AndroidDevice());
            container.Register<IXFormsApp>(new XFormsApp_Android());
            Resolver.SetResolver(container.GetResolver());

            // 极光推送的注册 ID 由 PushReceiver 存在 pushkey 中，登录时作为 pushtoken 上传
            ((PushNotificationImplementation)CrossPushNotification.Current).Token = Acr.Settings.Settings.Local.Get<string>("pushkey");
            CrossPushNotification.PushNotificationListener = new AndroidPushListener();

            LoadApplication(new App());
        }

        /// <summary>
        /// Finish ends the activity outright, so Forms navigation does not go back a page. When
        /// IsExist is false, base.OnBackPressed lets Forms pop its page.
        /// </summary>
        public override void OnBackPressed()
        {
            // 首页、我的、更多这些根页面上按返回键直接退出
            if (AppGlobal.IsExist)
            {
                Finish();
                return;
            }
            base.OnBackPressed();
        }
    }

    public class XFormsApp_Android : IXFormsApp
    {
        /// <summary>
        /// This is the personal folder, the same one that ClientId_Android, SQLite_Android and
        /// SystemContact_Android write their files into.
        /// </summary>
        public string AppDataDirectory
        {
            get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); }
        }
    }
}
