/*
 * Reacts to the end of an update download: result code 0 shows a one-second info toast, and every
 * other code is ignored.
 */
using System;

using Com.Umeng.Update;
using Android.Util;
using Java.Lang;
using Xamarin.Forms;
using Toasts.Forms.Plugin.Abstractions;


namespace PocketDoctor.TDroid
{
    public class UpdateListener : Java.Lang.Object, IUmengDownloadListener
    {
        public void OnDownloadEnd(int result, string file)
        {

            switch (result)
            {
                case 0:
                    ShowToast(ToastNotificationType.Info, "更新失败");
                    break;
                case 1:
                case 2:
                case 3:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Being async void, the caller does not wait for the toast, and an exception from the
        /// toast service is not passed back to it.
        /// </summary>
        private async void ShowToast(ToastNotificationType type, string msg)
        {
            // The title ends with the type name in lower case, so Info gives "info".
            await DependencyService.Get<IToastNotificator>().Notify(type, "操作 " + type.ToString().ToLower(), msg, TimeSpan.FromSeconds(1));
        }

        public void OnDownloadStart()
        {
        }

        public void OnDownloadUpdate(int p0)
        {
        }


    }
}
