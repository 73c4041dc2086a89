// Stand-in for Xamarin.Forms.Forms of Xamarin.Forms' Android platform: Init makes the activity the context and gives
// Xamarin.Forms core its Android platform services, so that the app runs headless in the device program.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>
        /// Raised while an Application is being constructed (its base constructor asks the platform for the system
        /// resources), i.e. after the start registered its services and before the app's own constructor runs.
        /// </summary>
        public static event Action ApplicationCreating;

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        internal static void OnApplicationCreating() { ApplicationCreating?.Invoke(); }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
