/*
 * Shows each incoming push payload as a modal Android alert dialog; only message delivery does
 * anything, while the registration, unregistration and error callbacks are empty.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Ralnerex.PushNotification.Plugin.Abstractions;

namespace PocketDoctor.TDroid
{
    public class AndroidPushListener : IPushNotificationListener
    {
        public void OnMessage(IDictionary<string, object> Parameters, DeviceType deviceType)
        {

            var alertDialog = new Android.App.AlertDialog.Builder(Forms.Context);

            alertDialog.SetTitle("通知");
            // Reads the "msg" key that PushReceiver builds into the dictionary; a missing key
            // throws KeyNotFoundException.
            alertDialog.SetMessage(Parameters["msg"].ToString());
            alertDialog.Show();

        }

        public void OnRegistered(string Token, DeviceType deviceType)
        {
        }

        public void OnUnregistered(DeviceType deviceType)
        {
        }

        public void OnError(string message, DeviceType deviceType)
        {
        }
    }
}
