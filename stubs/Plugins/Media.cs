// Stand-in for Media.Plugin: written from the members PocketDoctor calls. The device answers picks through
// CrossMedia.Current.Picker; while it is unset every pick is cancelled (no photo).
using System;
using System.Threading.Tasks;
using Media.Plugin.Abstractions;

namespace Media.Plugin.Abstractions
{
    public class StoreCameraMediaOptions
    {
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }

        /// <summary>Local path of the picture.</summary>
        public string Path { get; private set; }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsPickPhotoSupported { get; }
        bool IsTakePhotoSupported { get; }
        /// <summary>A picture from the gallery; null when the user cancelled.</summary>
        Task<MediaFile> PickPhotoAsync();
        /// <summary>A picture from the camera; null when the user cancelled.</summary>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Media.Plugin
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        /// <summary>
        /// Device hook: answers a pick with the path of a picture, or null when the user cancels. Its argument is
        /// null for the gallery and the camera options for the camera.
        /// </summary>
        public Func<StoreCameraMediaOptions, Task<string>> Picker { get; set; }

        public bool IsCameraAvailable { get { return true; } }
        public bool IsPickPhotoSupported { get { return true; } }
        public bool IsTakePhotoSupported { get { return true; } }

        public Task<MediaFile> PickPhotoAsync() { return Pick(null); }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) { return Pick(options ?? new StoreCameraMediaOptions()); }

        async Task<MediaFile> Pick(StoreCameraMediaOptions options)
        {
            var picker = Picker;
            var path = picker == null ? null : await picker(options);
            return path == null ? null : new MediaFile(path);
        }
    }
}

// Namespaces PocketDoctor only imports (the plugin's later names).
namespace Plugin.Media { internal class Anchor { } }
namespace Plugin.Media.Abstractions { internal class Anchor { } }
