/*
 * File helpers over folders on external storage: they locate and list log files, load a file fully
 * into memory, delete a file, give a file a timestamp-based name in its own folder, and empty two
 * image folders.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Java.Lang;

namespace PocketDoctor.TDroid
{
    public class UtilFile : Java.Lang.Object, IUtilFile
    {
        public string GetLogFilePath()
        {
            string path = Android.OS.Environment.ExternalStorageDirectory + "/" + "RENNETRO/Log/";
            // CreateDirectory returns the existing folder when it is already there, so first and
            // later calls behave alike.
            return Directory.CreateDirectory(path).FullName;
        }

        public List<string> GetFileList()
        {
            List<string> filelist = new List<string>();
            string path = Android.OS.Environment.ExternalStorageDirectory + "/" + "RENNETRO/Log";
            // GetFiles throws DirectoryNotFoundException if the log folder does not exist yet;
            // only file names, not full paths, are returned.
            System.IO.FileInfo[] files = new DirectoryInfo(path).GetFiles();

            foreach (FileInfo file in files)
            {
                filelist.Add(file.Name);
            }
            return filelist;
        }
        public Stream GetFileStream(string filepath)
        {
            if (File.Exists(filepath))
            {
                // The whole file is copied into a MemoryStream and the file is closed, so the
                // returned stream holds no file handle; a missing file gives null.
                FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                byte[] buff = new byte[fs.Length];
                fs.Read(buff, 0, buff.Length);
                fs.Close();

                return new MemoryStream(buff);
            }

            return null;
        }

        public bool DeleteFile(string filepath)
        {
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
                return true;
            }
            return false;
        }

        public string RenameFileName(string filepath) 
        {
            Random random = new Random();
            if (File.Exists(filepath))
            {
               string path = filepath.Substring(0,filepath.LastIndexOf("/"));
                // Example: "/sdcard/x/a.jpg" becomes "/sdcard/x/" plus the current time to
                // ten-thousandths of a second, a random number from 0 to 99 and ".jpg"; a path
                // without "/" or "." makes Substring throw.
                string filename = System.DateTime.Now.ToString("yyyyMMddHHmmssffff")+Convert.ToString(random.Next(100));
                string filetype = filepath.Substring(filepath.LastIndexOf("."),filepath.Length- filepath.LastIndexOf("."));
                string newfile = System.IO.Path.Combine(path, filename);//指定完整的path,包括文件名一起组合
                System.IO.FileInfo fi = new FileInfo(filepath);
                fi.MoveTo(newfile + filetype);

                DeleteFile(filepath);

                return newfile + filetype;
            }
            return "";
        }

        public void DeleteAllUploadFile()
        {

            List<string> filelist = new List<string>();
            string oripath = Android.OS.Environment.ExternalStorageDirectory + "/" + "FDEKYYYG/OriImages";

            string thumpath = Android.OS.Environment.ExternalStorageDirectory + "/" + "FDEKYYYG/ThumImages";
            // Both folders are listed before anything is deleted, so a missing folder throws
            // before any file is removed.
            System.IO.FileInfo[] orifiles = new DirectoryInfo(oripath).GetFiles();
            System.IO.FileInfo[] thumfiles = new DirectoryInfo(thumpath).GetFiles();

            foreach (FileInfo file in orifiles)
            {
                filelist.Add(file.FullName);
            }

            foreach (FileInfo file in thumfiles)
            {
                filelist.Add(file.FullName);
            }

            for (int i = 0; i < filelist.Count; i++)
            {
                if (File.Exists(filelist[i]))
                {
                    File.Delete(filelist[i]);

                }
            }
        }
    }
}
