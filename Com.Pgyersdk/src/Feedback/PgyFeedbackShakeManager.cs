/*
 * Wraps a Java shake-manager class for managed code: a constructor and a static unregister call
 * whose method ID is resolved once against class_ref. The constructor follows the same pattern as
 * the other wrappers: it returns early if a Java object is already attached, and otherwise creates
 * either the bound Java class or a managed subclass's Java type.
 */
using System;
using Android.Runtime;

namespace Com.Pgyersdk.Feedback
{
		[Register ("com/pgyersdk/feedback/PgyFeedbackShakeManager", DoNotGenerateAcw = true)]
		public class PgyFeedbackShakeManager : Java.Lang.Object
		{
				internal static IntPtr java_class_handle;
				static IntPtr id_ctor;
				static IntPtr id_unregister;

				protected PgyFeedbackShakeManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
				{
				}

				[Register (".ctor", "()V", "")]
				public PgyFeedbackShakeManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
				{
						if (Handle != IntPtr.Zero)
								return;

						// A subclass instance is created from its own Java type rather than from
						// the bound class.
						if (GetType () != typeof (PgyFeedbackShakeManager)) {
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
						get { return JNIEnv.FindClass ("com/pgyersdk/feedback/PgyFeedbackShakeManager", ref java_class_handle); }
				}

				protected override IntPtr ThresholdClass {
						get { return class_ref; }
				}

				protected override Type ThresholdType {
						get { return typeof (PgyFeedbackShakeManager); }
				}

				/// <summary>
				/// Registered with an empty connector, so there is no handler for managed
				/// overrides. The call goes straight to the Java static method and needs no
				/// instance.
				/// </summary>
				[Register ("unregister", "()V", "")]
				public static void Unregister ()
				{
						if (id_unregister == IntPtr.Zero)
								id_unregister = JNIEnv.GetStaticMethodID (class_ref, "unregister", "()V");
						JNIEnv.CallStaticVoidMethod (class_ref, id_unregister);
				}
		}
}
