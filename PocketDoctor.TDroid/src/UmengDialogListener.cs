/*
 * Handles the button chosen in the update dialog; only the update choice does any work, making
 * sure the download folder under external storage exists.
 */
using System;

using Com.Umeng.Update;
using Android.OS;
using System.IO;

namespace PocketDoctor.TDroid
{
    public class UmengDialogListener : Java.Lang.Object, IUmengDialogButtonListener
    {
        public void OnClick(int status)
        {
            switch (status)
            {
                case UpdateStatus.Update:
                    try {
                        // Any I/O or permission error while checking or creating the folder is
                        // swallowed, so the dialog callback does not throw.
                        string dirs = Android.OS.Environment.ExternalStorageDirectory + "/Download/.um/apk";
                        if (!Directory.Exists(dirs))
                        {
                            Directory.CreateDirectory(dirs);
                        }
                    } catch (System.Exception){

                    }
                    break;
                case UpdateStatus.NotNow:
                case UpdateStatus.Ignore:
                    break;
                default:
                    break;
            }

        }
    }
}
