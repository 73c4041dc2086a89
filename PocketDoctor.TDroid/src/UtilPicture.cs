/*
 * Shrinks a picture file in two passes and saves both results under a folder on external storage.
 * Each pass samples the image down while decoding it, lowers JPEG quality until the bytes fit a
 * size target, and writes the result to a subfolder under the source file name. The thumbnail pass
 * works from the file the first pass wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Java.IO;
using Android.Graphics;
using Android.Content;
using Android.OS;

namespace PocketDoctor.TDroid
{
    public class UtilPicture : Java.Lang.Object,IUtilPicture
    {
        public UtilPicture()
        {
        }


        public List<string> ResizeBitmap(string imagePath)
        {
            var compressimage = new List<string>();
            try
            {
                // The first path returned is the 480x800, roughly 100 KB image in OriImages, and
                // the second is the 70x70, roughly 10 KB thumbnail in ThumImages. Any exception
                // returns the list with whatever was added before it, possibly empty.
                var sourceFile = CompressImages(imagePath, 480, 800, 100, "OriImages");
                compressimage.Add(sourceFile);
                var thumbFile = CompressImages(sourceFile, 70, 70, 10, "ThumImages");
                compressimage.Add(thumbFile);
            }
            catch (Exception ex)
            {
            }
            return compressimage;
        }

        public void DeletePicture(string imagePath)
        {
            // A missing file is ignored, and I/O errors during the delete are swallowed.
            if (System.IO.File.Exists(imagePath))
            {
                try
                {
                    System.IO.File.Delete(imagePath);
                }
                catch (System.IO.IOException ex)
                {
                }
            }
        }

        /// <summary>
        /// 质量压缩,并设置bitmap
        /// </summary>
        private Bitmap compressImage(Bitmap bitmap, int byteCount)
        {
            MemoryStream baos = new MemoryStream();
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, baos);
            int options = 100;

            // Size is compared in whole KB, so 100.9 KB counts as 100. Quality then steps through
            // 100, 90 and on down to 0, and the loop ends once options reaches -10.
            while (baos.ToArray().Length / 1024 > byteCount && options >= 0)
            {
                baos.SetLength(0);
                baos.Position = 0;
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, options, baos);
                options -= 10;//每次减少10
            }
            bitmap.Recycle();//回收bitmap

            Bitmap result = BitmapFactory.DecodeByteArray(baos.ToArray(), 0, baos.ToArray().Length);
            baos.SetLength(0);
            baos.Position = 0;
            return result;
        }

        private string SaveCompressImage(Bitmap mBitmap, string path, string fileShink)
        {
            MemoryStream baos = new MemoryStream();
            mBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, baos);
            string newpath = Android.OS.Environment.ExternalStorageDirectory + "/FDEKYYYG/";
            newpath += fileShink;
            if (!System.IO.Directory.Exists(newpath))
            {
                System.IO.Directory.CreateDirectory(newpath);
            }

            // Only the file name of the source path is kept, so images with the same name from
            // different folders land on the same target path.
            var filename = path.Substring(path.LastIndexOf('/') + 1);
            var newfilepath = newpath + "/" + filename;



            //=存储图片到缓存           
            System.IO.FileInfo fileinfo = new System.IO.FileInfo(newfilepath);
            // Write errors are swallowed, and newfilepath is returned even if no file was written.
            try
            {
                var stream = fileinfo.Create();
                stream.Write(baos.ToArray(), 0, baos.ToArray().Length);
                baos.SetLength(0);
                baos.Position = 0;
                stream.Close();
                mBitmap.Recycle();
            }
            catch (Exception ex)
            {
            }

            return newfilepath;
        }


        /// <summary>
        /// 先采样，再质量压缩，存储图片
        /// </summary>
        /// <param name="imagePath">原图路径，含文件名</param>
        /// <param name="width">压缩图宽</param>
        /// <param name="height">压缩图高</param>
        /// <param name="bytecount">压缩之后的大小</param>
        /// <param name="savepath">缓存图保存的文件夹名称</param>
        private string CompressImages(string imagePath, int width, int height, int bytecount, string savepath)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            // With InJustDecodeBounds set, DecodeFile only reads the image size into OutWidth and
            // OutHeight and returns no bitmap.
            options.InJustDecodeBounds = true;//设置只刷新状态，处于获取宽高
            Bitmap bitmap = BitmapFactory.DecodeFile(imagePath, options);
            options.InJustDecodeBounds = false;//取消刷新状态
            options.InSampleSize = calculateInSampleSize(options, width, height);
            bitmap = BitmapFactory.DecodeFile(imagePath, options);

            Bitmap thumbBipmap = compressImage(bitmap, bytecount);

            bitmap.Recycle();

            return SaveCompressImage(thumbBipmap, imagePath, savepath);
        }

        /// <summary>
        /// 计算采样率
        /// </summary>
        private int calculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // Example: a 3000x4000 image with a 480x800 target gives halves of 1500 and 2000. The
            // sample size goes 1, 2, 4 and stops when 2000/4 = 500 no longer exceeds 800, so the
            // image decodes at 750x1000. Both halves must exceed the target for the size to
            // double.
            if (height > reqHeight || width > reqWidth)
            {
                int heightRatio = height / 2;
                int widthRatio = width / 2;

                while ((heightRatio / inSampleSize) > reqHeight
                        && (widthRatio / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }
    }
}
