// Stand-in for the JPush Android binding, written from the members that 006's PushReceiver calls: the broadcast
// actions and extras of the push service. There is no push service here: the device program delivers a push by
// calling the receiver's OnReceive with an Intent whose Action and extras are these names.
namespace CN.Jpush.Android.Api
{
    public static class JPushInterface
    {
        public const string ActionRegistrationId = "cn.jpush.android.intent.REGISTRATION";
        public const string ActionMessageReceived = "cn.jpush.android.intent.MESSAGE_RECEIVED";
        public const string ActionNotificationReceived = "cn.jpush.android.intent.NOTIFICATION_RECEIVED";
        public const string ActionNotificationOpened = "cn.jpush.android.intent.NOTIFICATION_OPENED";
        public const string ActionRichpushCallback = "cn.jpush.android.intent.ACTION_RICHPUSH_CALLBACK";
        public const string ActionConnectionChange = "cn.jpush.android.intent.CONNECTION";

        public const string ExtraRegistrationId = "cn.jpush.android.REGISTRATION_ID";
        public const string ExtraExtra = "cn.jpush.android.EXTRA";
        public const string ExtraNotificationId = "cn.jpush.android.NOTIFICATION_ID";
        public const string ExtraAlert = "cn.jpush.android.ALERT";
        public const string ExtraConnectionChange = "cn.jpush.android.CONNECTION_CHANGE";
    }
}
