/*
 * Binds four Java feedback methods to C# through JNI. Each public method wraps its arguments in
 * JValue, then passes its cached method-ID field, the Java name and the signature to a helper:
 * CallObject for methods that return an object, CallVoid for the rest. Both helpers resolve the ID
 * on first use. They call virtually when the object's runtime type is exactly ThresholdType, and
 * otherwise non-virtually on ThresholdClass, which runs that class's Java body rather than
 * dispatching to an override.
 */
using System;
using Android.Runtime;

namespace Com.Pgyersdk.Feedback
{
		// The methods of PgyFeedback whose native callbacks are in PgyFeedback.cs.
		public partial class PgyFeedback
		{
				const string sig_sendFeedback = "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/io/File;Ljava/lang/String;Ljava/lang/Boolean;)V";
				const string sig_setGLSurface = "(Z)Lcom/pgyersdk/feedback/PgyFeedback;";
				const string sig_setTheme = "(I)Lcom/pgyersdk/feedback/PgyFeedback;";
				const string sig_showActiivty = "(Landroid/content/Context;)V";

				/// <summary>
				/// A zero methodId means the ID is not yet resolved, so it is looked up on
				/// class_ref and written back through ref into the caller's field, and later calls
				/// skip the lookup. The non-virtual branch resolves its ID on ThresholdClass at
				/// every call.
				/// </summary>
				IntPtr CallObject (ref IntPtr methodId, string name, string signature, params JValue[] args)
				{
						if (methodId == IntPtr.Zero)
								methodId = JNIEnv.GetMethodID (class_ref, name, signature);
						if (GetType () == ThresholdType)
								return JNIEnv.CallObjectMethod (Handle, methodId, args);
						return JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature), args);
				}

				void CallVoid (ref IntPtr methodId, string name, string signature, params JValue[] args)
				{
						if (methodId == IntPtr.Zero)
								methodId = JNIEnv.GetMethodID (class_ref, name, signature);
						if (GetType () == ThresholdType)
								JNIEnv.CallVoidMethod (Handle, methodId, args);
						else
								JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature), args);
				}

				[Register ("sendFeedback", sig_sendFeedback, "GetSendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_Handler")]
				public virtual void SendFeedback (global::Android.Content.Context p0, string p1, string p2, Java.IO.File p3, string p4, Java.Lang.Boolean p5)
				{
						// Each NewString creates a JNI local reference, and the finally block
						// deletes all three even when the Java call throws.
						IntPtr native_p1 = JNIEnv.NewString (p1);
						IntPtr native_p2 = JNIEnv.NewString (p2);
						IntPtr native_p4 = JNIEnv.NewString (p4);
						try {
								CallVoid (ref id_sendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_, "sendFeedback", sig_sendFeedback,
										new JValue (p0), new JValue (native_p1), new JValue (native_p2), new JValue (p3), new JValue (native_p4), new JValue (p5));
						} finally {
								JNIEnv.DeleteLocalRef (native_p1);
								JNIEnv.DeleteLocalRef (native_p2);
								JNIEnv.DeleteLocalRef (native_p4);
						}
				}

				[Register ("setGLSurface", sig_setGLSurface, "GetSetGLSurface_ZHandler")]
				public virtual PgyFeedback SetGLSurface (bool p0)
				{
						// TransferLocalRef gives the returned wrapper ownership of the local
						// reference that the call produced.
						return Java.Lang.Object.GetObject<PgyFeedback> (CallObject (ref id_setGLSurface_Z, "setGLSurface", sig_setGLSurface, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				}

				[Register ("setTheme", sig_setTheme, "GetSetTheme_IHandler")]
				public virtual PgyFeedback SetTheme (int p0)
				{
						return Java.Lang.Object.GetObject<PgyFeedback> (CallObject (ref id_setTheme_I, "setTheme", sig_setTheme, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				}

				[Register ("showActiivty", sig_showActiivty, "GetShowActiivty_Landroid_content_Context_Handler")]
				public virtual void ShowActiivty (global::Android.Content.Context p0)
				{
						CallVoid (ref id_showActiivty_Landroid_content_Context_, "showActiivty", sig_showActiivty, new JValue (p0));
				}
		}
}
