/*
 * Exposes three Java int constants to C# so results can be compared by name; DoNotGenerateAcw
 * stops an Android callable wrapper from being generated for this abstract class.
 */
using Android.Runtime;

namespace Com.Umeng.Update {
	// The dialog button results that UmengDialogButtonListener.OnClick receives.
	[Register ("com/umeng/update/UpdateStatus", DoNotGenerateAcw = true)]
	public abstract class UpdateStatus : Java.Lang.Object {

		[Register ("Update")]
		public const int Update = 5;

		[Register ("NotNow")]
		public const int NotNow = 6;

		[Register ("Ignore")]
		public const int Ignore = 7;
	}
}
