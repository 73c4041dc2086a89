// Stand-in for the JNI surface of Mono.Android (Android.Runtime, Java.Interop), written from the members that the
// bindings 004 and 007 call. There is no JVM: every call is recorded in JNIEnv.Calls and returns a default value
// (a zero handle, null, false), so the binding code runs and does nothing.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public struct JValue
    {
        public readonly object Value;
        public JValue(IntPtr value) { Value = value; }
        public JValue(bool value) { Value = value; }
        public JValue(int value) { Value = value; }
        public JValue(IJavaObject value) { Value = value; }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged in this stub. Mono.Android wraps it so that exceptions
        /// are handled before they reach Java.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) { return dlg; }
    }

    /// <summary>The JNI calls of the bindings: recorded, answered with defaults.</summary>
    public static class JNIEnv
    {
        public static readonly List<string> Calls = new List<string>();

        static IntPtr Record(string call)
        {
            lock (Calls) Calls.Add(call);
            return IntPtr.Zero;
        }

        /// <summary>
        /// Leaves cachedJniClassHandle as it was in this stub. Mono.Android stores the found class
        /// handle there, so later calls reuse it.
        /// </summary>
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) { return Record("FindClass " + classname); }
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) { return Record("GetMethodID " + name + signature); }
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) { return Record("GetStaticMethodID " + name + signature); }
        public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) { return Record("GetStaticFieldID " + name + " " + signature); }
        public static bool GetStaticBooleanField(IntPtr kls, IntPtr fieldID) { Record("GetStaticBooleanField"); return false; }
        public static void SetStaticField(IntPtr kls, IntPtr fieldID, bool value) { Record("SetStaticField " + value); }
        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] args) { return Record("StartCreateInstance " + type.Name + jniCtorSignature); }
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] args) { return Record("StartCreateInstance"); }
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] args) { Record("FinishCreateInstance " + jniCtorSignature); }
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] args) { Record("FinishCreateInstance"); }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) { Record("CallVoidMethod"); }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { Record("CallVoidMethod"); }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) { Record("CallNonvirtualVoidMethod"); }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { Record("CallNonvirtualVoidMethod"); }
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) { return Record("CallObjectMethod"); }
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { return Record("CallObjectMethod"); }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) { return Record("CallNonvirtualObjectMethod"); }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { return Record("CallNonvirtualObjectMethod"); }
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) { return Record("CallStaticObjectMethod"); }
        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod) { Record("CallStaticVoidMethod"); }
        public static IntPtr NewString(string text) { return Record("NewString " + text); }
        public static string GetString(IntPtr value, JniHandleOwnership transfer) { Record("GetString"); return null; }
        /// <summary>
        /// Hands back the object's own Handle in this stub, which is zero for a null object.
        /// Mono.Android makes a new local JNI reference.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) { return value == null ? IntPtr.Zero : value.Handle; }
        public static void DeleteLocalRef(IntPtr jobject) { Record("DeleteLocalRef"); }
    }
}

namespace Java.Interop
{
    public static class TypeManager
    {
        /// <summary>Registers the binding's Java package lookups (the bindings here register none).</summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups) { }

        /// <summary>Looks a Java type up in a "java/type:Managed.Type" list.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var m in mappings)
                if (m.StartsWith(javaType + ":", StringComparison.Ordinal)) return m.Substring(javaType.Length + 1);
            return null;
        }
    }
}
