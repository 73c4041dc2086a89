/*
 * Queues a URL with the Android DownloadManager, saving it in the public Downloads folder under
 * the URL's last path segment. The manager is fetched from Forms.Context in the constructor, so
 * the object must be created while that context is an Activity.
 */
using System;
using Android.App;
using Xamarin.Forms;
using Android.Content;
using Android.Net;
using System.IO;

namespace PocketDoctor.TDroid
{
    public class SystemDownloadFile:Java.Lang.Object,ISystemDownloadFile
    {
        DownloadManager downloadManager;
        long downloadId;
        string filename;
        public SystemDownloadFile()
        {
            initData();
        }

        public void DownloadThread(string strUrl, string str1)
        {
            getFilename(strUrl);
            string dataFolder =System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if (!Directory.Exists(dataFolder))
            {
                Directory.CreateDirectory(dataFolder);
            }
            var request = new DownloadManager.Request(Android.Net.Uri.Parse(strUrl));
            request.SetDestinationInExternalPublicDir(Android.OS.Environment.DirectoryDownloads, filename);
            request.SetTitle(filename);
            request.SetDescription(filename);
            request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
            request.SetVisibleInDownloadsUi(false);
            downloadId = downloadManager.Enqueue(request);
        }

      

        private void getFilename(string strUrl)
        {
            // For "a/b/report.pdf" this yields "report.pdf". With no '/' at all, LastIndexOf
            // returns -1 and the whole string is used; a trailing '/' gives an empty name.
            filename = strUrl.Substring(strUrl.LastIndexOf("/") + 1);
        }
        private void initData()
        {
            downloadManager = (DownloadManager)((Activity)Forms.Context).GetSystemService(Android.Content.Context.DownloadService);
        }
    }
}
