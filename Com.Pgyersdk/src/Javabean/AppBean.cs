/*
 * Maps four Java string properties (download URL, release note, version code, version name) to
 * managed properties that read and write the Java object through its getter and setter methods.
 * Each accessor caches its method ID on first use and then passes it to GetStringProperty or
 * SetStringProperty. These make a virtual call for a plain AppBean and a nonvirtual call for a
 * managed subclass. In the other direction, Java reaches managed overrides through Get...Handler
 * methods, which create their delegates once, and through n_ methods, which wrap the Java this and
 * its arguments and use the managed property.
 */
using System;
using Android.Runtime;

namespace Com.Pgyersdk.Javabean
{
		[Register ("com/pgyersdk/javabean/AppBean", DoNotGenerateAcw = true)]
		public class AppBean : Java.Lang.Object
		{
				/// <summary>
				/// Java class handle that class_ref fills in on its first lookup and reuses after
				/// that.
				/// </summary>
				internal static IntPtr java_class_handle;
				static IntPtr id_ctor;
				static Delegate cb_getDownloadURL;
				static Delegate cb_setDownloadURL_Ljava_lang_String_;
				static IntPtr id_getDownloadURL;
				static IntPtr id_setDownloadURL_Ljava_lang_String_;
				static Delegate cb_getReleaseNote;
				static Delegate cb_setReleaseNote_Ljava_lang_String_;
				static IntPtr id_getReleaseNote;
				static IntPtr id_setReleaseNote_Ljava_lang_String_;
				static Delegate cb_getVersionCode;
				static Delegate cb_setVersionCode_Ljava_lang_String_;
				static IntPtr id_getVersionCode;
				static IntPtr id_setVersionCode_Ljava_lang_String_;
				static Delegate cb_getVersionName;
				static Delegate cb_setVersionName_Ljava_lang_String_;
				static IntPtr id_getVersionName;
				static IntPtr id_setVersionName_Ljava_lang_String_;

				protected AppBean (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
				{
				}

				[Register (".ctor", "()V", "")]
				public AppBean () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
				{
						// Skips creation when a Java object is already attached.
						if (Handle != IntPtr.Zero)
								return;

						// A subclass is created from its own Java type, so that Java calls reach
						// its overrides.
						if (GetType () != typeof (AppBean)) {
								SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
								JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
								return;
						}

						if (id_ctor == IntPtr.Zero)
								id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
						// The new object's local reference is handed to the wrapper, which takes
						// over releasing it.
						SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]), JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
				}

				internal static IntPtr class_ref {
						get { return JNIEnv.FindClass ("com/pgyersdk/javabean/AppBean", ref java_class_handle); }
				}

				protected override IntPtr ThresholdClass {
						get { return class_ref; }
				}

				protected override Type ThresholdType {
						get { return typeof (AppBean); }
				}

				/// <summary>
				/// Calls a Java getter that takes no arguments and returns String, then converts
				/// the result to a managed string. The name parameter is used only on the subclass
				/// path, where the ID is looked up on every call against ThresholdClass. The
				/// result's local reference is transferred, so it is released once converted.
				/// </summary>
				string GetStringProperty (IntPtr methodId, string name)
				{
						// Example: for a plain AppBean, GetType() equals typeof(AppBean) and the
						// cached ID is called virtually. For a subclass MyBean the types differ,
						// so AppBean's own getDownloadURL runs, and an override that calls base
						// does not loop.
						if (GetType () == ThresholdType)
								return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, methodId), JniHandleOwnership.TransferLocalRef);
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				}

				/// <summary>
				/// Passes value as the single String argument of a Java setter, choosing virtual or
				/// nonvirtual dispatch as GetStringProperty does.
				/// </summary>
				void SetStringProperty (IntPtr methodId, string name, string value)
				{
						// The Java string is a local reference created here, so this method owns
						// it and must release it.
						IntPtr native_value = JNIEnv.NewString (value);
						try {
								JValue[] __args = new JValue [1];
								__args [0] = new JValue (native_value);
								if (GetType () == ThresholdType)
										JNIEnv.CallVoidMethod (Handle, methodId, __args);
								else
										JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, "(Ljava/lang/String;)V"), __args);
						} finally {
								// Runs whether or not the Java call throws, so the local string
								// reference is always released.
								JNIEnv.DeleteLocalRef (native_value);
						}
				}

				static Delegate GetGetDownloadURLHandler ()
				{
						// Created only on the first request and then kept in cb_getDownloadURL for
						// all later Java calls.
						if (cb_getDownloadURL == null)
								cb_getDownloadURL = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDownloadURL);
						return cb_getDownloadURL;
				}

				/// <summary>
				/// Called from Java when a managed override of getDownloadURL exists. The managed
				/// value becomes a new Java string local reference, which Java receives as the
				/// return value.
				/// </summary>
				static IntPtr n_GetDownloadURL (IntPtr jnienv, IntPtr native__this)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						return JNIEnv.NewString (__this.DownloadURL);
				}

				static Delegate GetSetDownloadURL_Ljava_lang_String_Handler ()
				{
						if (cb_setDownloadURL_Ljava_lang_String_ == null)
								cb_setDownloadURL_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDownloadURL_Ljava_lang_String_);
						return cb_setDownloadURL_Ljava_lang_String_;
				}

				static void n_SetDownloadURL_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// The incoming string is only borrowed from Java, so it is converted
						// without taking ownership.
						string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
						__this.DownloadURL = p0;
				}

				public virtual string DownloadURL {
						[Register ("getDownloadURL", "()Ljava/lang/String;", "GetGetDownloadURLHandler")]
						get {
								// The method ID is resolved against class_ref the first time and
								// kept for later reads.
								if (id_getDownloadURL == IntPtr.Zero)
										id_getDownloadURL = JNIEnv.GetMethodID (class_ref, "getDownloadURL", "()Ljava/lang/String;");
								return GetStringProperty (id_getDownloadURL, "getDownloadURL");
						}
						[Register ("setDownloadURL", "(Ljava/lang/String;)V", "GetSetDownloadURL_Ljava_lang_String_Handler")]
						set {
								// The setter keeps its own ID, separate from the getter's, because
								// the two Java methods have different signatures.
								if (id_setDownloadURL_Ljava_lang_String_ == IntPtr.Zero)
										id_setDownloadURL_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDownloadURL", "(Ljava/lang/String;)V");
								SetStringProperty (id_setDownloadURL_Ljava_lang_String_, "setDownloadURL", value);
						}
				}

				static Delegate GetGetReleaseNoteHandler ()
				{
						if (cb_getReleaseNote == null)
								cb_getReleaseNote = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetReleaseNote);
						return cb_getReleaseNote;
				}

				static IntPtr n_GetReleaseNote (IntPtr jnienv, IntPtr native__this)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// Uses the same return path as n_GetDownloadURL, here for the release
						// note.
						return JNIEnv.NewString (__this.ReleaseNote);
				}

				static Delegate GetSetReleaseNote_Ljava_lang_String_Handler ()
				{
						if (cb_setReleaseNote_Ljava_lang_String_ == null)
								cb_setReleaseNote_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetReleaseNote_Ljava_lang_String_);
						return cb_setReleaseNote_Ljava_lang_String_;
				}

				static void n_SetReleaseNote_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// Borrowed reference, as in the download URL setter callback.
						string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
						__this.ReleaseNote = p0;
				}

				public virtual string ReleaseNote {
						[Register ("getReleaseNote", "()Ljava/lang/String;", "GetGetReleaseNoteHandler")]
						get {
								if (id_getReleaseNote == IntPtr.Zero)
										id_getReleaseNote = JNIEnv.GetMethodID (class_ref, "getReleaseNote", "()Ljava/lang/String;");
								// Reads through the shared helper, which picks virtual or
								// nonvirtual dispatch by the runtime type.
								return GetStringProperty (id_getReleaseNote, "getReleaseNote");
						}
						[Register ("setReleaseNote", "(Ljava/lang/String;)V", "GetSetReleaseNote_Ljava_lang_String_Handler")]
						set {
								if (id_setReleaseNote_Ljava_lang_String_ == IntPtr.Zero)
										id_setReleaseNote_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setReleaseNote", "(Ljava/lang/String;)V");
								// The value is sent as a new Java string that the helper releases
								// after the call.
								SetStringProperty (id_setReleaseNote_Ljava_lang_String_, "setReleaseNote", value);
						}
				}

				static Delegate GetGetVersionCodeHandler ()
				{
						if (cb_getVersionCode == null)
								cb_getVersionCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVersionCode);
						return cb_getVersionCode;
				}

				static IntPtr n_GetVersionCode (IntPtr jnienv, IntPtr native__this)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// Returns the managed VersionCode text to Java as a new local string
						// reference.
						return JNIEnv.NewString (__this.VersionCode);
				}

				static Delegate GetSetVersionCode_Ljava_lang_String_Handler ()
				{
						if (cb_setVersionCode_Ljava_lang_String_ == null)
								cb_setVersionCode_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetVersionCode_Ljava_lang_String_);
						return cb_setVersionCode_Ljava_lang_String_;
				}

				static void n_SetVersionCode_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
						// The Java argument is converted to a managed string and assigned, which
						// runs any override of the setter.
						__this.VersionCode = p0;
				}

				public virtual string VersionCode {
						[Register ("getVersionCode", "()Ljava/lang/String;", "GetGetVersionCodeHandler")]
						get {
								if (id_getVersionCode == IntPtr.Zero)
										id_getVersionCode = JNIEnv.GetMethodID (class_ref, "getVersionCode", "()Ljava/lang/String;");
								// VersionCode is a String on the Java side, so it is read as text
								// and not as a number.
								return GetStringProperty (id_getVersionCode, "getVersionCode");
						}
						[Register ("setVersionCode", "(Ljava/lang/String;)V", "GetSetVersionCode_Ljava_lang_String_Handler")]
						set {
								if (id_setVersionCode_Ljava_lang_String_ == IntPtr.Zero)
										id_setVersionCode_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setVersionCode", "(Ljava/lang/String;)V");
								// Written as text too, so the value passes through to Java
								// unchanged, without parsing.
								SetStringProperty (id_setVersionCode_Ljava_lang_String_, "setVersionCode", value);
						}
				}

				static Delegate GetGetVersionNameHandler ()
				{
						if (cb_getVersionName == null)
								cb_getVersionName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVersionName);
						return cb_getVersionName;
				}

				static IntPtr n_GetVersionName (IntPtr jnienv, IntPtr native__this)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						// Uses the same conversion as the other getter callbacks, for the version
						// name.
						return JNIEnv.NewString (__this.VersionName);
				}

				static Delegate GetSetVersionName_Ljava_lang_String_Handler ()
				{
						if (cb_setVersionName_Ljava_lang_String_ == null)
								cb_setVersionName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetVersionName_Ljava_lang_String_);
						return cb_setVersionName_Ljava_lang_String_;
				}

				static void n_SetVersionName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
				{
						AppBean __this = Java.Lang.Object.GetObject<AppBean> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
						string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
						// Assigns through the virtual property, so a subclass override receives
						// the value.
						__this.VersionName = p0;
				}

				public virtual string VersionName {
						[Register ("getVersionName", "()Ljava/lang/String;", "GetGetVersionNameHandler")]
						get {
								if (id_getVersionName == IntPtr.Zero)
										id_getVersionName = JNIEnv.GetMethodID (class_ref, "getVersionName", "()Ljava/lang/String;");
								// Resolved once and kept in id_getVersionName, like the other
								// three getters.
								return GetStringProperty (id_getVersionName, "getVersionName");
						}
						[Register ("setVersionName", "(Ljava/lang/String;)V", "GetSetVersionName_Ljava_lang_String_Handler")]
						set {
								if (id_setVersionName_Ljava_lang_String_ == IntPtr.Zero)
										id_setVersionName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setVersionName", "(Ljava/lang/String;)V");
								// The helper creates and then releases the Java string for this
								// setter call.
								SetStringProperty (id_setVersionName_Ljava_lang_String_, "setVersionName", value);
						}
				}
		}
}
