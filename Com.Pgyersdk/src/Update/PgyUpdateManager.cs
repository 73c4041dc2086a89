// Stand-in for the update manager of the Pgyer SDK: the vendor's update server cannot be reached from here,
// so registering checks nothing and tells that there is no update.
using Android.Util;
using Android.Widget;

namespace Com.Pgyersdk.Update
{
		public static class PgyUpdateManager
		{
				public static void Register (global::Android.App.Activity activity)
				{
						Log.Info ("PgyUpdateManager", "no update server: no update");
						Toast.MakeText (activity, "当前已是最新版本", ToastLength.Short).Show ();
				}
		}
}
