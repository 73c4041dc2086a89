// Stand-in for XLabs.Platform (device, phone, media picker, microphone, files, app): written from the members
// PocketDoctor calls. The platform start registers the implementations with XLabs.Ioc.Resolver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using XLabs.Platform.Services;
using XLabs.Platform.Services.IO;
using XLabs.Platform.Services.Media;

namespace XLabs
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value) { Value = value; }

        public T Value { get; private set; }
    }
}

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        IDisplay Display { get; }
        IPhoneService PhoneService { get; }
        IMediaPicker MediaPicker { get; }
        IAudioStream Microphone { get; }
        IFileManager FileManager { get; }
    }

    /// <summary>Screen size in pixels.</summary>
    public interface IDisplay
    {
        int Width { get; }
        int Height { get; }
    }
}

namespace XLabs.Platform.Services
{
    public interface IPhoneService
    {
        void DialNumber(string number);
    }
}

namespace XLabs.Platform.Services.IO
{
    public enum FileMode { Create = 2 }

    public enum FileAccess { Write = 2 }

    public interface IFileManager
    {
        Stream OpenFile(string path, FileMode mode, FileAccess access);
    }
}

namespace XLabs.Platform.Mvvm
{
    public interface IXFormsApp
    {
        /// <summary>Writable folder of the app's own files.</summary>
        string AppDataDirectory { get; }
    }
}

namespace XLabs.Platform.Services.Media
{
    public enum CameraDevice { Rear, Front }

    public class CameraMediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public int? MaxPixelDimension { get; set; }
    }

    public class VideoMediaStorageOptions
    {
    }

    public sealed class MediaFile
    {
        public MediaFile(string path, Stream source) { Path = path; Source = source; }

        public string Path { get; private set; }
        public Stream Source { get; private set; }
    }

    /// <summary>Camera and gallery; a cancelled pick ends the task as canceled.</summary>
    public interface IMediaPicker
    {
        Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);
        Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
        Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options);
    }

    /// <summary>Microphone: 16-bit mono PCM chunks through OnBroadcast while started.</summary>
    public interface IAudioStream
    {
        event EventHandler<EventArgs<byte[]>> OnBroadcast;
        IEnumerable<int> SupportedSampleRates { get; }
        Task<bool> Start(int sampleRate);
        Task Stop();
    }

    /// <summary>Writes what a started audio stream broadcasts to a stream as a WAV file (16-bit mono PCM).</summary>
    public class WaveRecorder
    {
        IAudioStream audio;
        Stream output;
        BinaryWriter writer;
        int dataSize;

        public async Task<bool> StartRecorder(IAudioStream stream, Stream fileStream, int sampleRate)
        {
            if (audio != null) return false;
            audio = stream;
            output = fileStream;
            writer = new BinaryWriter(fileStream);
            dataSize = 0;
            WriteHeader(sampleRate);
            audio.OnBroadcast += OnBroadcast;
            return await audio.Start(sampleRate);
        }

        public async Task StopRecorder()
        {
            if (audio == null) return;
            await audio.Stop();
            audio.OnBroadcast -= OnBroadcast;
            lock (writer)
            {
                writer.Seek(4, SeekOrigin.Begin);
                writer.Write(36 + dataSize);
                writer.Seek(40, SeekOrigin.Begin);
                writer.Write(dataSize);
                writer.Dispose();
            }
            output.Dispose();
            audio = null;
        }

        void OnBroadcast(object sender, EventArgs<byte[]> e)
        {
            lock (writer)
            {
                writer.Write(e.Value);
                dataSize += e.Value.Length;
            }
        }

        void WriteHeader(int sampleRate)
        {
            writer.Write("RIFF".ToCharArray());
            writer.Write(36);
            writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16);
            writer.Write((short)1);         // PCM
            writer.Write((short)1);         // mono
            writer.Write(sampleRate);
            writer.Write(sampleRate * 2);   // bytes per second
            writer.Write((short)2);         // block align
            writer.Write((short)16);        // bits per sample
            writer.Write("data".ToCharArray());
            writer.Write(0);
        }
    }
}

// Namespaces PocketDoctor only imports.
namespace XLabs.Platform.Services.Geolocation { internal class Anchor { } }
namespace XLabs.Serialization { internal class Anchor { } }
