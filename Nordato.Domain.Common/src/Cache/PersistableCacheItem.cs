/*
 * Serializable wrapper that pairs a cached value with its full cache key, last access time and
 * absolute expiry, so the in-memory copy can be written to and read back from the persistence
 * store.
 */
using System;

namespace Nordato.Domain.Common.Cache
{
    [Serializable]
    public class PersistableCacheItem
    {

        public PersistableCacheItem(string cacheKey, IPersistableCacheItem cacheValue, DateTime lastAccessed, DateTime absoluteExpiry)
        {
            this.CacheKey = cacheKey;
            CacheValue = cacheValue;
            LastAccessed = lastAccessed;
            AbsoluteExpiry = absoluteExpiry;
        }

        public string CacheKey { get; set; }
        public IPersistableCacheItem CacheValue { get; set; }

        public DateTime LastAccessed { get; set; }
        public DateTime AbsoluteExpiry { get; set; }

    }
}
