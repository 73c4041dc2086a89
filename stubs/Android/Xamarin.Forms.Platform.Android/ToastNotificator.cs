// Stand-in for the Toasts plugin's Android notificator (Toasts.Forms.Plugin.Droid), written from the members the app
// and its start call: a notification shows as an Android toast (title: description) on the device and completes, not
// tapped, when its time is over.
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Toasts.Forms.Plugin.Abstractions;

namespace Toasts.Forms.Plugin.Droid
{
    public class ToastNotificatorImplementation : IToastNotificator
    {
        static Context context;

        public static void Init(Context context)
        {
            ToastNotificatorImplementation.context = context;
        }

        public async Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan delay, object context = null)
        {
            Toast.MakeText(ToastNotificatorImplementation.context, title + ": " + description, ToastLength.Short).Show();
            await Task.Delay(delay);
            return false;
        }
    }
}
