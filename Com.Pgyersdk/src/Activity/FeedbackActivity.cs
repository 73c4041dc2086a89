/*
 * Wraps a Java activity class so that managed code can create it and call its destroy method
 * through the Java Native Interface. The constructor and Destroy both find the Java class through
 * class_ref and store method IDs in static fields the first time they are needed. Each compares
 * GetType() with the bound type to choose between the bound Java class and a managed subclass's
 * own Java type.
 */
using System;
using Android.Runtime;

namespace Com.Pgyersdk.Activity
{
		[Register ("com/pgyersdk/activity/FeedbackActivity", DoNotGenerateAcw = true)]
		public class FeedbackActivity : global::Android.App.Activity
		{
				internal static IntPtr java_class_handle;
				static IntPtr id_ctor;
				static Delegate cb_destroy;
				static IntPtr id_destroy;

				protected FeedbackActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
				{
				}

				[Register (".ctor", "()V", "")]
				public FeedbackActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
				{
						// A Java object is already attached to this wrapper, so no second one is
						// created.
						if (Handle != IntPtr.Zero)
								return;

						// A managed subclass is created from its own Java type, so that Java calls
						// to overridden methods reach the subclass.
						if (GetType () != typeof (FeedbackActivity)) {
								SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
								JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
								return;
						}

						if (id_ctor == IntPtr.Zero)
								id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
						SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]), JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
				}

				internal static IntPtr class_ref {
						get { return JNIEnv.FindClass ("com/pgyersdk/activity/FeedbackActivity", ref java_class_handle); }
				}

				protected override IntPtr ThresholdClass {
						get { return class_ref; }
				}

				protected override Type ThresholdType {
						get { return typeof (FeedbackActivity); }
				}

				static Delegate GetDestroyHandler ()
				{
						if (cb_destroy == null)
								cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
						return cb_destroy;
				}

				static void n_Destroy (IntPtr jnienv, IntPtr native__this)
				{
						FeedbackActivity __this = Java.Lang.Object.GetObject<FeedbackActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						__this.Destroy ();
				}

				[Register ("destroy", "()V", "GetDestroyHandler")]
				public virtual void Destroy ()
				{
						if (id_destroy == IntPtr.Zero)
								id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
						// For a subclass, the Java method is called nonvirtually. A virtual call
						// would be sent back to an override that calls base.Destroy, and that
						// would recurse.
						if (GetType () == ThresholdType)
								JNIEnv.CallVoidMethod (Handle, id_destroy);
						else
								JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "destroy", "()V"));
				}
		}
}
