/*
 * Receives push broadcasts and branches on the intent action. A registration broadcast saves the
 * registration id in local settings under "pushkey" and copies it to the push plugin's Token.
 * Custom messages and notifications are wrapped in a dictionary under the key "msg" and handed to
 * the plugin's registered listener, if one is set. Opened, rich-push and connection-change
 * broadcasts only log or read a value, and any other action is logged as unhandled.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.Content;
using Android.OS;
using Toasts.Forms.Plugin.Droid;

namespace PocketDoctor.TDroid
{
    [BroadcastReceiver]
    public class PushReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {


            Bundle bundle = intent.Extras;

            if (CN.Jpush.Android.Api.JPushInterface.ActionRegistrationId.Equals(intent.Action))
            {
                var regId = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraRegistrationId);

                // The id is kept both in local settings and on the plugin instance; the cast
                // assumes CrossPushNotification.Current is a PushNotificationImplementation and
                // throws InvalidCastException otherwise.
                Acr.Settings.Settings.Local.Set("pushkey", regId);
                ((Ralnerex.Core.PushNotificationImplementation)Ralnerex.Core.CrossPushNotification.Current).Token = regId;
            }
            else if (CN.Jpush.Android.Api.JPushInterface.ActionMessageReceived.Equals(intent.Action))
            {
                // A custom message carries its payload in the extra-data field, not in the alert
                // text that the notification branch below reads.
                var message = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraExtra);

                Dictionary<string, object> dic = new Dictionary<string, object>();

                dic.Add("msg", message);


                // When no listener has been registered, the message is dropped here.
                if (Ralnerex.Core.CrossPushNotification.PushNotificationListener != null)
                {
                    Ralnerex.Core.CrossPushNotification.PushNotificationListener.OnMessage(dic, Ralnerex.PushNotification.Plugin.Abstractions.DeviceType.Android);
                }

            }
            else if (CN.Jpush.Android.Api.JPushInterface.ActionNotificationReceived.Equals(intent.Action))
            {
                Android.Util.Log.Debug("1", "[MyReceiver] 接收到推送下来的通知");
                var notificationId = bundle.GetInt(CN.Jpush.Android.Api.JPushInterface.ExtraNotificationId);

                // For a displayed notification the alert text becomes the "msg" value, the same
                // key a custom message uses.
                var message = bundle.GetString(CN.Jpush.Android.Api.JPushInterface.ExtraAlert);
                Android.Util.Log.Debug("1", "[MyReceiver] 接收到推送下来的通知的: " + message);

                Dictionary<string, object> dic = new Dictionary<string, object>();

                dic.Add("msg", message);


                if (Ralnerex.Core.CrossPushNotification.PushNotificationListener != null)
                {
                    Ralnerex.Core.CrossPushNotification.PushNotificationListener.OnMessage(dic, Ralnerex.PushNotification.Plugin.Abstractions.DeviceType.Android);
                }
            }
            else if (CN.Jpush.Android.Api.JPushInterface.ActionNotificationOpened.Equals(intent.Action))
            {
                Android.Util.Log.Debug("2", "[MyReceiver] 用户点击打开了通知");
            }
            else if (CN.Jpush.Android.Api.JPushInterface.ActionRichpushCallback.Equals(intent.Action))
            {
                Android.Util.Log.Debug("3", "[MyReceiver] 用户收到到RICH PUSH CALLBACK: ");
            }
            else if (CN.Jpush.Android.Api.JPushInterface.ActionConnectionChange.Equals(intent.Action))
            {
                var connected = intent.GetBooleanExtra(CN.Jpush.Android.Api.JPushInterface.ExtraConnectionChange, false);


            }
            else
            {
                Android.Util.Log.Debug("4", "[MyReceiver] Unhandled intent ");
            }
            
        }
    }
}
