// Stand-in for the core of the Android API (Mono.Android): Java objects, contexts, intents, bundles and the
// activity lifecycle, written from the members that 004, 006 and 007 call. The device program drives the lifecycle.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}

namespace Java.Lang
{
    using Android.Runtime;

    public class Object : IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; private set; }
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { Handle = value; }
        protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
        protected virtual Type ThresholdType { get { return GetType(); } }
        /// <summary>
        /// Always returns null in this stub, whatever the handle. Mono.Android returns the managed
        /// peer for a non-zero handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject { return null; }
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject { return null; }
        public void Dispose() { Dispose(true); }
        /// <summary>
        /// Empty in this stub, so disposing frees nothing. Mono.Android releases the Java reference
        /// that the object holds.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }
    }

    public class Boolean : Object
    {
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void PutString(string key, string value) { values[key] = value; }
        public void PutInt(string key, int value) { values[key] = value; }
        public void PutBoolean(string key, bool value) { values[key] = value; }
        public string GetString(string key) { return values.TryGetValue(key, out var v) ? v as string : null; }
        public int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
        public bool GetBoolean(string key, bool defaultValue) { return values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue; }
        public ICollection<string> KeySet() { return values.Keys; }
    }
}

namespace Android.Content
{
    using Android.OS;

    public class Context : Java.Lang.Object
    {
        public Context() { }
        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Every intent started by any context; the device program shows them.</summary>
        public static event Action<Context, Intent> ActivityStarted;

        public virtual void StartActivity(Intent intent) { ActivityStarted?.Invoke(this, intent); }

        public const string DownloadService = "download";
        /// <summary>
        /// Only DownloadService gives an object in this stub; any other name gives null. Android
        /// returns the matching system service for each of its service names.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) { return name == DownloadService ? Android.App.DownloadManager.Instance : null; }
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
    }

    /// <summary>Receives broadcasts; the device program delivers one by calling OnReceive with an Intent.</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    public class Intent : Java.Lang.Object
    {
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        /// <summary>
        /// A managed Type in this stub, set only by the Context-and-Type constructor. In
        /// Mono.Android, Intent.Component is a ComponentName.
        /// </summary>
        public Type Component { get; }
        public Bundle Extras { get; } = new Bundle();
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public Intent PutExtra(string name, string value) { Extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { Extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Extras.PutBoolean(name, value); return this; }
        public string GetStringExtra(string name) { return Extras.GetString(name); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Extras.GetBoolean(name, defaultValue); }
        public override string ToString() { return "Intent " + (Action ?? Component?.Name) + (Data != null ? " " + Data : ""); }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public override string ToString() { return text; }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;
    using Android.Runtime;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    public class Application : Context
    {
        static Context context;
        /// <summary>The application's context, one per process.</summary>
        public static Context Context { get { return context ?? (context = new Application()); } }
    }

    /// <summary>An activity whose lifecycle methods the device program calls in Android's order.</summary>
    public class Activity : Context
    {
        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool IsFinishing { get; private set; }
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() { Finish(); }
        /// <summary>
        /// Only sets IsFinishing in this stub. On Android, finishing also ends the activity and
        /// leads it through OnPause, OnStop and OnDestroy.
        /// </summary>
        public virtual void Finish() { IsFinishing = true; }

        public Android.Views.LayoutInflater LayoutInflater { get { return new Android.Views.LayoutInflater(this); } }
        /// <summary>The view tree set by SetContentView, for the device program to show.</summary>
        public Android.Views.View ContentView { get; private set; }
        public void SetContentView(int layoutResID) { ContentView = LayoutInflater.Inflate(layoutResID, null); }
        public Android.Views.View FindViewById(int id) { return ContentView?.FindViewById(id); }
        public T FindViewById<T>(int id) where T : Android.Views.View { return FindViewById(id) as T; }

        // Android's hidden perform* entry points, through which the device program drives the lifecycle.
        public void PerformCreate(Bundle savedInstanceState) { OnCreate(savedInstanceState); }
        public void PerformStart() { OnStart(); }
        public void PerformResume() { OnResume(); }
        public void PerformPause() { OnPause(); }
        public void PerformStop() { OnStop(); }
        public void PerformDestroy() { OnDestroy(); }
    }
}
