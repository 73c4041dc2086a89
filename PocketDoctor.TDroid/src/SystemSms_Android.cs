/*
 * Opens the messaging screen through an ACTION_SENDTO intent on smsto: with the body in the
 * sms_body extra. Nothing is sent until the user confirms there.
 */
using Android.Content;
using Xamarin.Forms;

namespace PocketDoctor.TDroid
{
    /// <summary>
    /// 发短信：打开系统短信界面，收件人和内容已填好
    /// </summary>
    public class SystemSms_Android : ISystemSms
    {
        public void SendSms(string num, string body)
        {
            var intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("smsto:" + num));
            intent.PutExtra("sms_body", body);
            Forms.Context.StartActivity(intent);
        }
    }
}
