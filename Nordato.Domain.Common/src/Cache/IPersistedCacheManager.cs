/*
 * Contract for a cache of IPersistableCacheItem objects that can be persisted and reloaded.
 * LoadInProgress exposes the load state, and the thread-safe PendingChanges list exposes pending
 * items. Add takes either a lifetime in minutes or a System.Runtime.Caching CacheItemPolicy.
 */
using System.Collections.Generic;
using System.Runtime.Caching;
using Nordato.Common;

namespace Nordato.Domain.Common.Cache
{
    public interface IPersistedCacheManager
    {
        bool LoadInProgress { get; }
        ThreadSafeList<PendingCacheItem> PendingChanges { get; }
        T Get<T>(string key) where T:class,IPersistableCacheItem;
        void Add(string key, IPersistableCacheItem cacheItem, int timeToDieInMinutes);
        void Add(string key, IPersistableCacheItem cacheItem, CacheItemPolicy policy);
        void Remove<T>(string key) where T:IPersistableCacheItem;
        void Clear();
        void PersistCache();
        void LoadCache();
        Dictionary<string, T> GetKeyValuePairs<T>() where T: class, IPersistableCacheItem;
    }
}
