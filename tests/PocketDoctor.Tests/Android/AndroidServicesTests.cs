/*
 * Tests the Android services of PocketDoctor.TDroid: HMAC signing, shrinking an upload photo to an
 * image and a thumbnail, queuing a download, and handling log files. Each test gets its own
 * temporary HOME, set in the constructor before the external storage path is read. An environment
 * variable is shared by the whole process, so the class joins a collection whose tests do not run
 * in parallel.
 */
using System;
using System.IO;
using PocketDoctor.TDroid;
using SkiaSharp;
using Xunit;

namespace PocketDoctor.Tests.Android
{
    /// <summary>Tests that point the app's data folder (HOME) at a fresh temp folder; they run one at a time.</summary>
    [CollectionDefinition("Android data folder", DisableParallelization = true)]
    public class AndroidDataFolder { }

    /// <summary>
    /// Joining this collection keeps one test's HOME change from reaching another test running at
    /// the same time.
    /// </summary>
    [Collection("Android data folder")]
    public class AndroidServicesTests
    {
        /// <summary>
        /// External storage root, read for each test after HOME is replaced; the expected upload
        /// paths are built from it.
        /// </summary>
        readonly string sdcard;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a new folder named with a
        /// dashless GUID.
        /// </summary>
        public AndroidServicesTests()
        {
            var home = Path.Combine(Path.GetTempPath(), "pd-android-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            sdcard = global::Android.OS.Environment.ExternalStorageDirectory.ToString();
        }

        [Fact]
        public void HmacSignatureIsLowerHexAndTreatsNoSecretAsEmpty()
        {
            // The first pair is the common HMAC-SHA256 example and also pins the digest to
            // lowercase hex. The second expects a null secret to sign an empty message exactly as
            // an empty key would.
            var sha = new SHAHelper();
            Assert.Equal("f7bc83f430538424b13298e6aa6fb143ef4d59a14946175997479dbc2d1a3cd8",
                sha.HMACSHA256Helper("The quick brown fox jumps over the lazy dog", "key"));
            Assert.Equal("b613679a0814d9ec772f95d778c35fc5ff1697c493715653c6c712144292c5ad", sha.HMACSHA256Helper("", null));
        }

        [Fact]
        public void UploadPhotoIsShrunkToImageAndThumbnailThenAllUploadsAreDeleted()
        {
            // A 2000×3200 gradient is saved under DCIM as a quality-100 JPEG to serve as the
            // source photo.
            var photo = Path.Combine(sdcard, "DCIM", "photo.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(photo));
            using (var bitmap = new SKBitmap(2000, 3200))
            {
                using (var canvas = new SKCanvas(bitmap))
                using (var paint = new SKPaint { Shader = SKShader.CreateLinearGradient(new SKPoint(0, 0), new SKPoint(2000, 3200), new[] { SKColors.Blue, SKColors.Orange }, SKShaderTileMode.Clamp) })
                    canvas.DrawRect(0, 0, 2000, 3200, paint);
                using (var file = File.Create(photo))
                    bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 100);
            }

            // ResizeBitmap returns the image path first and the thumbnail path second. Both keep
            // the source's file name and sit under FDEKYYYG on the external storage root, joined
            // with forward slashes.
            var files = new UtilPicture().ResizeBitmap(photo);

            Assert.Equal(new[] { sdcard + "/FDEKYYYG/OriImages/photo.jpg", sdcard + "/FDEKYYYG/ThumImages/photo.jpg" }, files);
            // Both outputs keep the 5:8 shape. The image is half size (2000/2 = 1000, 3200/2 =
            // 1600), and the thumbnail is a sixteenth (2000/16 = 125, 3200/16 = 200).
            using (var image = SKBitmap.Decode(files[0])) Assert.Equal((1000, 1600), (image.Width, image.Height));
            using (var thumb = SKBitmap.Decode(files[1])) Assert.Equal((125, 200), (thumb.Width, thumb.Height));

            // a speckled photo stays over 100 KB even at the lowest quality: it is still shrunk
            var speckled = Path.Combine(sdcard, "DCIM", "speckled.png");
            // A fixed seed gives the same black-and-white noise on every run, so the result the
            // next assertion depends on does not vary.
            var random = new Random(1);
            using (var bitmap = new SKBitmap(960, 1600))
            {
                for (int x = 0; x < 960; x++)
                    for (int y = 0; y < 1600; y++)
                        bitmap.SetPixel(x, y, random.Next(2) == 0 ? SKColors.Black : SKColors.White);
                using (var file = File.Create(speckled))
                    bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }
            // Only the count is checked here: two paths still come back when the size cannot be
            // brought down far enough.
            Assert.Equal(2, new UtilPicture().ResizeBitmap(speckled).Count);

            // Deleting all uploads must remove both outputs and leave the source photo in DCIM in
            // place.
            new UtilFile().DeleteAllUploadFile();

            Assert.False(File.Exists(files[0]));
            Assert.False(File.Exists(files[1]));
            Assert.True(File.Exists(photo));
        }

        [Fact]
        public void DownloadIsSavedInThePublicDownloadFolder()
        {
            // Forms is started with an Activity so that Forms.Context can hand out the download
            // service read below.
            Xamarin.Forms.Forms.Init(new global::Android.App.Activity(), null);
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents"));   // the app's data folder, as on a device
            // The second argument is empty, yet the queued file name still matches the URL's last
            // segment.
            new SystemDownloadFile().DownloadThread("http://127.0.0.1/files/guide.pdf", "");
            var manager = (global::Android.App.DownloadManager)Xamarin.Forms.Forms.Context.GetSystemService(global::Android.Content.Context.DownloadService);
            // The last queued request is the one this call added. It must target the public
            // Download directory with the bare file name as its sub path.
            var request = manager.Requests[manager.Requests.Count - 1];
            Assert.Equal(("Download", "guide.pdf"), (request.DestinationDirType, request.DestinationSubPath));
        }

        [Fact]
        public void LogFilesAreListedReadRenamedAndDeleted()
        {
            var util = new UtilFile();
            // The log folder comes from UtilFile itself, so app.log is written where the listing
            // and renaming below look.
            var log = Path.Combine(util.GetLogFilePath(), "app.log");
            File.WriteAllText(log, "line");

            // GetFileList gives bare file names, not paths, and sees only this fresh file.
            Assert.Equal(new[] { "app.log" }, util.GetFileList());
            Assert.Equal("line", new StreamReader(util.GetFileStream(log)).ReadToEnd());
            // A missing file gives a null stream rather than an exception.
            Assert.Null(util.GetFileStream(log + ".missing"));

            // RenameFileName moves the file to a new name in the same folder, keeps the .log
            // ending and the content, and returns the new path. Renaming the original, which is
            // now gone, returns an empty string.
            var renamed = util.RenameFileName(log);
            Assert.Equal(Path.GetDirectoryName(log), Path.GetDirectoryName(renamed));
            Assert.EndsWith(".log", renamed);
            Assert.False(File.Exists(log));
            Assert.Equal("line", File.ReadAllText(renamed));
            Assert.Equal("", util.RenameFileName(log));

            // DeleteFile reports whether a file was removed: true the first time, false on the
            // second call. The listing is then empty again.
            Assert.True(util.DeleteFile(renamed));
            Assert.False(util.DeleteFile(renamed));
            Assert.Empty(util.GetFileList());
        }
    }
}
