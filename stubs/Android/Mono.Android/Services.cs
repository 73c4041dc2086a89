// Stand-in for Android's dialogs, download manager, storage, files and media (Android.App, Android.OS, Java.IO,
// Android.Media), written from the members that 004 and 006 call. Dialogs are raised as an event that the device
// program shows and answers; downloads are recorded; "external storage" is a folder in the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace Android.App
{
    public class AlertDialog : Java.Lang.Object
    {
        /// <summary>Raised by Builder.Show: the device program displays the dialog and dismisses it when answered.</summary>
        public static event Action<AlertDialog> Shown;

        public string Title { get; private set; }
        public string Message { get; private set; }
        public bool IsShowing { get; private set; }
        public void Dismiss() { IsShowing = false; }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public AlertDialog Show()
            {
                dialog.IsShowing = true;
                Shown?.Invoke(dialog);
                return dialog;
            }
        }
    }

    public enum DownloadVisibility { Visible = 0, VisibleNotifyCompleted = 1, Hidden = 2 }

    /// <summary>Records the requested downloads (Requests); it fetches nothing.</summary>
    public class DownloadManager : Java.Lang.Object
    {
        internal static readonly DownloadManager Instance = new DownloadManager();
        public List<Request> Requests { get; } = new List<Request>();

        public long Enqueue(Request request)
        {
            lock (Requests) { Requests.Add(request); return Requests.Count; }
        }

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri) { Uri = uri; }
            public Android.Net.Uri Uri { get; }
            public string Title { get; private set; }
            public string Description { get; private set; }
            public string DestinationDirType { get; private set; }
            public string DestinationSubPath { get; private set; }
            public Request SetTitle(string title) { Title = title; return this; }
            public Request SetDescription(string description) { Description = description; return this; }
            public Request SetDestinationInExternalPublicDir(string dirType, string subPath) { DestinationDirType = dirType; DestinationSubPath = subPath; return this; }
            public Request SetNotificationVisibility(DownloadVisibility visibility) { return this; }
            public Request SetVisibleInDownloadsUi(bool isVisible) { return this; }
        }
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public static string DirectoryDownloads { get { return "Download"; } }

        /// <summary>The "SD card": the folder sdcard in the app's data folder, made on first use.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "sdcard");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;
        public File(string pathname) { path = pathname; }
        public bool Exists() { return System.IO.File.Exists(path) || Directory.Exists(path); }

        public bool Mkdirs()
        {
            if (Exists()) return false;
            Directory.CreateDirectory(path);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists()) return false;
            System.IO.File.Create(path).Dispose();
            return true;
        }

        public override string ToString() { return path; }
    }
}

namespace Android.Media
{
    public enum AudioSource { Default = 0, Mic = 1 }
    public enum OutputFormat { Default = 0, ThreeGpp = 1 }
    public enum AudioEncoder { Default = 0, AmrNb = 1 }

    /// <summary>There is no microphone: recording leaves the output file as it is.</summary>
    public class MediaRecorder : Java.Lang.Object
    {
        public void SetAudioSource(AudioSource audioSource) { }
        public void SetOutputFormat(OutputFormat outputFormat) { }
        public void SetAudioEncoder(AudioEncoder audioEncoder) { }
        public void SetOutputFile(string path) { }
        public void Prepare() { }
        public void Start() { }
        public void Stop() { }
        public void Reset() { }
    }

    /// <summary>There is no speaker: playing does nothing.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public void Reset() { }
        public void SetDataSource(string path) { }
        public void Prepare() { }
        public void Start() { }
    }
}
