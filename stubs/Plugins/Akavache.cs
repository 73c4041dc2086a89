// Stand-in for Akavache: written from the members PocketDoctor calls. BlobCache.Secure keeps entries in memory as
// JSON with the time they were stored.
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache
    {
        /// <summary>Drops every entry at once.</summary>
        IObservable<Unit> InvalidateAll();
        bool TryGet(string key, out string json, out DateTimeOffset createdAt);
        void Insert(string key, string json);
    }

    public interface ISecureBlobCache : IBlobCache
    {
    }

    public static class BlobCache
    {
        public static ISecureBlobCache Secure { get; } = new InMemoryBlobCache();
    }

    public class InMemoryBlobCache : ISecureBlobCache
    {
        readonly Dictionary<string, Tuple<string, DateTimeOffset>> entries = new Dictionary<string, Tuple<string, DateTimeOffset>>();

        public IObservable<Unit> InvalidateAll()
        {
            lock (entries) entries.Clear();
            return Observable.Return(Unit.Default);
        }

        public bool TryGet(string key, out string json, out DateTimeOffset createdAt)
        {
            Tuple<string, DateTimeOffset> entry;
            lock (entries)
                if (!entries.TryGetValue(key, out entry)) entry = null;
            json = entry == null ? null : entry.Item1;
            createdAt = entry == null ? default(DateTimeOffset) : entry.Item2;
            return entry != null;
        }

        public void Insert(string key, string json)
        {
            lock (entries) entries[key] = Tuple.Create(json, DateTimeOffset.Now);
        }
    }

    public static class JsonSerializationMixin
    {
        /// <summary>
        /// The cached value first, if there is one; then, when there is none or fetchPredicate(its storing time) says
        /// it is stale, the fetched value, which is stored.
        /// </summary>
        public static IObservable<T> GetAndFetchLatest<T>(this IBlobCache cache, string key, Func<Task<T>> fetchFunc, Func<DateTimeOffset, bool> fetchPredicate = null)
        {
            return Observable.Create<T>(async observer =>
            {
                string json;
                DateTimeOffset createdAt;
                var cached = cache.TryGet(key, out json, out createdAt);
                if (cached) observer.OnNext(JsonConvert.DeserializeObject<T>(json));
                if (!cached || fetchPredicate == null || fetchPredicate(createdAt))
                {
                    var fetched = await fetchFunc();
                    cache.Insert(key, JsonConvert.SerializeObject(fetched));
                    observer.OnNext(fetched);
                }
                observer.OnCompleted();
            });
        }
    }
}

namespace Akavache.Sqlite3
{
    /// <summary>Only named (linker preservation); the cache above is in memory.</summary>
    public class SQLitePersistentBlobCache
    {
    }
}
