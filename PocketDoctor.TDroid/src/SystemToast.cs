using System;

namespace PocketDoctor.TDroid
{
    public class SystemToast:Java.Lang.Object,ISystemToast
    {
        public void DisplayToast(string message)
        {
            var toaShort = Android.Widget.Toast.MakeText(Android.App.Application.Context,message, Android.Widget.ToastLength.Short);
            toaShort.Show();
        }

        public SystemToast()
        {
        }
    }
}
