/*
 * Exposes a Java feedback object to managed code: a static boolean field, a static accessor for a
 * shared instance, a constructor and Destroy. It also holds callbacks through which Java invokes
 * managed overrides of destroy, sendFeedback, setGLSurface, setTheme and showActiivty. Each
 * callback works as a pair: a Get...Handler method builds its delegate once and keeps it in a cb_
 * field, and the matching n_ method turns the raw JNI references back into managed objects and
 * calls the instance member. Method and field IDs are resolved against class_ref on first use and
 * kept in id_ fields.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace Com.Pgyersdk.Feedback
{
		[Register ("com/pgyersdk/feedback/PgyFeedback", DoNotGenerateAcw = true)]
		public partial class PgyFeedback : Java.Lang.Object
		{
				/// <summary>
				/// Field ID for the static Java boolean glSurface. The getter and setter of
				/// GlSurface share it, so whichever runs first resolves it.
				/// </summary>
				static IntPtr glSurface_jfieldId;
				internal static IntPtr java_class_handle;
				static IntPtr id_ctor;
				static IntPtr id_getInstance;
				static Delegate cb_destroy;
				static IntPtr id_destroy;
				static Delegate cb_sendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_;
				static IntPtr id_sendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_;
				static Delegate cb_setGLSurface_Z;
				static IntPtr id_setGLSurface_Z;
				static Delegate cb_setTheme_I;
				static IntPtr id_setTheme_I;
				static Delegate cb_showActiivty_Landroid_content_Context_;
				static IntPtr id_showActiivty_Landroid_content_Context_;

				protected PgyFeedback (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
				{
				}

				[Register (".ctor", "()V", "")]
				public PgyFeedback () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
				{
						// A Java object is already attached, so construction stops here.
						if (Handle != IntPtr.Zero)
								return;

						// For a managed subclass, the instance is created from the subclass's own
						// Java type rather than from the bound class.
						if (GetType () != typeof (PgyFeedback)) {
								SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
								JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
								return;
						}

						if (id_ctor == IntPtr.Zero)
								id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
						// TransferLocalRef hands the local reference returned by the Java
						// constructor to this wrapper, which then takes over releasing it.
						SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]), JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
				}

				[Register ("glSurface")]
				public static bool GlSurface {
						get {
								if (glSurface_jfieldId == IntPtr.Zero)
										glSurface_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "glSurface", "Z");
								// Reads the static field straight from the class, so no instance
								// is needed, and the value is the same for every PgyFeedback
								// object on the Java side.
								return JNIEnv.GetStaticBooleanField (class_ref, glSurface_jfieldId);
						}
						set {
								if (glSurface_jfieldId == IntPtr.Zero)
										glSurface_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "glSurface", "Z");
								// Writes through the same cached field ID, so a value set here is
								// what the getter reads back.
								JNIEnv.SetStaticField (class_ref, glSurface_jfieldId, value);
						}
				}

				internal static IntPtr class_ref {
						get { return JNIEnv.FindClass ("com/pgyersdk/feedback/PgyFeedback", ref java_class_handle); }
				}

				protected override IntPtr ThresholdClass {
						get { return class_ref; }
				}

				protected override Type ThresholdType {
						get { return typeof (PgyFeedback); }
				}

				public static PgyFeedback Instance {
						[Register ("getInstance", "()Lcom/pgyersdk/feedback/PgyFeedback;", "GetGetInstanceHandler")]
						get {
								if (id_getInstance == IntPtr.Zero)
										id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lcom/pgyersdk/feedback/PgyFeedback;");
								// Calls the static Java getInstance and wraps the local reference
								// it returns, taking ownership of that reference.
								return Java.Lang.Object.GetObject<PgyFeedback> (JNIEnv.CallStaticObjectMethod (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef);
						}
				}

				/// <summary>
				/// The Register attribute on Destroy names this method. The delegate is created
				/// once and reused for every Java call that reaches a managed override.
				/// </summary>
				static Delegate GetDestroyHandler ()
				{
						if (cb_destroy == null)
								cb_destroy = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Destroy);
						return cb_destroy;
				}

				static void n_Destroy (IntPtr jnienv, IntPtr native__this)
				{
						// References passed in from Java are only borrowed, so DoNotTransfer
						// leaves their release to the Java caller.
						PgyFeedback __this = Java.Lang.Object.GetObject<PgyFeedback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						__this.Destroy ();
				}

				[Register ("destroy", "()V", "GetDestroyHandler")]
				public virtual void Destroy ()
				{
						if (id_destroy == IntPtr.Zero)
								id_destroy = JNIEnv.GetMethodID (class_ref, "destroy", "()V");
						// A plain PgyFeedback uses the cached ID virtually. A subclass calls the
						// Java method nonvirtually, so that an override calling base does not loop
						// back into itself.
						if (GetType () == ThresholdType)
								JNIEnv.CallVoidMethod (Handle, id_destroy);
						else
								JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "destroy", "()V"));
				}

				static Delegate GetSendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_Handler ()
				{
						// Built on first request and kept, so every later Java call reuses the
						// same delegate.
						if (cb_sendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_ == null)
								cb_sendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_);
						return cb_sendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_;
				}

				/// <summary>
				/// Rebuilds the six Java arguments in signature order (Context, String, String,
				/// File, String, Boolean) as managed values and then calls SendFeedback. Strings
				/// become managed strings, and the rest become wrapper objects.
				/// </summary>
				static void n_SendFeedback_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5)
				{
						PgyFeedback __this = Java.Lang.Object.GetObject<PgyFeedback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						global::Android.Content.Context p0 = Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
						string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
						string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
						Java.IO.File p3 = Java.Lang.Object.GetObject<Java.IO.File> (native_p3, JniHandleOwnership.DoNotTransfer);
						string p4 = JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
						Java.Lang.Boolean p5 = Java.Lang.Object.GetObject<Java.Lang.Boolean> (native_p5, JniHandleOwnership.DoNotTransfer);
						__this.SendFeedback (p0, p1, p2, p3, p4, p5);
				}

				static Delegate GetSetGLSurface_ZHandler ()
				{
						// The delegate returns IntPtr because the Java setGLSurface returns an
						// object, not void.
						if (cb_setGLSurface_Z == null)
								cb_setGLSurface_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, IntPtr>) n_SetGLSurface_Z);
						return cb_setGLSurface_Z;
				}

				static IntPtr n_SetGLSurface_Z (IntPtr jnienv, IntPtr native__this, bool p0)
				{
						PgyFeedback __this = Java.Lang.Object.GetObject<PgyFeedback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// The object that SetGLSurface returns goes back to Java as a new local
						// reference, which the Java caller then owns.
						return JNIEnv.ToLocalJniHandle (__this.SetGLSurface (p0));
				}

				static Delegate GetSetTheme_IHandler ()
				{
						if (cb_setTheme_I == null)
								cb_setTheme_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetTheme_I);
						return cb_setTheme_I;
				}

				static IntPtr n_SetTheme_I (IntPtr jnienv, IntPtr native__this, int p0)
				{
						PgyFeedback __this = Java.Lang.Object.GetObject<PgyFeedback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// Uses the same return conversion as n_SetGLSurface_Z, with the int theme
						// value passed through unchanged.
						return JNIEnv.ToLocalJniHandle (__this.SetTheme (p0));
				}

				static Delegate GetShowActiivty_Landroid_content_Context_Handler ()
				{
						if (cb_showActiivty_Landroid_content_Context_ == null)
								cb_showActiivty_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ShowActiivty_Landroid_content_Context_);
						return cb_showActiivty_Landroid_content_Context_;
				}

				static void n_ShowActiivty_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
				{
						PgyFeedback __this = Java.Lang.Object.GetObject<PgyFeedback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// The Context argument is wrapped without taking ownership, because Java
						// still holds the reference.
						global::Android.Content.Context p0 = Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
						// Forwards the Context to ShowActiivty. Nothing is returned to Java.
						__this.ShowActiivty (p0);
				}
		}
}
