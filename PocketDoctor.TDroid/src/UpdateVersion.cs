/*
 * Registers Forms.Context, cast to an Activity, with the referenced SDK's update manager whenever
 * UpdateAPPVersion is called.
 */
using System;
using Com.Pgyersdk.Update;
using Xamarin.Forms;

namespace PocketDoctor.TDroid
{
    public class UpdateVersion:Java.Lang.Object,IUpdateVersionApp
    {
        public void UpdateAPPVersion()
        {
            PgyUpdateManager.Register((Android.App.Activity)Forms.Context);
        }

        public UpdateVersion()
        {
        }
    }
}
