/*
 * Shows a short Android toast through the application context, so no Activity reference is needed.
 */
using System;

namespace PocketDoctor.TDroid
{
    public class SystemToast:Java.Lang.Object,ISystemToast
    {
        public void DisplayToast(string message)
        {
            Android.Widget.Toast.MakeText(Android.App.Application.Context,message, Android.Widget.ToastLength.Short).Show();
        }

        public SystemToast()
        {
        }
    }
}
