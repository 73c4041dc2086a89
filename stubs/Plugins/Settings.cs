// Stand-in for Acr.Settings: written from the members PocketDoctor (005 and 006) calls. Settings.Local keeps its values
// as strings in settings.json in the app's data folder, read and written on every call.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Acr.Settings
{
    public interface ISettings
    {
        /// <summary>The stored value converted to T, or defaultValue when the key is missing.</summary>
        T Get<T>(string key, T defaultValue = default(T));
        void Set<T>(string key, T value);
        bool Remove(string key);
        IReadOnlyDictionary<string, string> List { get; }
    }

    public static class Settings
    {
        public static ISettings Local { get; } = new FileSettings();
    }

    /// <summary>Key/value pairs in one JSON file: strings as they are, other values as JSON.</summary>
    public class FileSettings : ISettings
    {
        public const string FileName = "settings.json";
        static readonly object gate = new object();

        static string FilePath
        {
            get
            {
                // The app's data folder ($HOME/Documents on .NET), made if missing.
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
                return Path.Combine(folder, FileName);
            }
        }

        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public T Get<T>(string key, T defaultValue = default(T))
        {
            string text;
            lock (gate)
                if (!Load().TryGetValue(key, out text)) return defaultValue;
            if (typeof(T) == typeof(string)) return (T)(object)text;
            return JsonConvert.DeserializeObject<T>(text);
        }

        public void Set<T>(string key, T value)
        {
            var text = value is string || value == null ? (string)(object)value : JsonConvert.SerializeObject(value);
            lock (gate)
            {
                var values = Load();
                values[key] = text;
                Save(values);
            }
        }

        public bool Remove(string key)
        {
            lock (gate)
            {
                var values = Load();
                if (!values.Remove(key)) return false;
                Save(values);
                return true;
            }
        }

        public IReadOnlyDictionary<string, string> List
        {
            get { lock (gate) return Load(); }
        }
    }
}
