using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Nordato.Common.Cache
{
    /// <summary>
    /// <see cref="ICacheManager"/> over an <see cref="ObjectCache"/>; items added without a policy of
    /// their own get the default policy given at construction.
    /// </summary>
    public class CacheManager : ICacheManager
    {
        private readonly ObjectCache cache;
        private readonly CacheItemPolicy defaultPolicy;

        /// <summary>
        /// Uses the process-wide <see cref="MemoryCache.Default"/> with no expiry.
        /// </summary>
        public CacheManager()
            : this(MemoryCache.Default, new CacheItemPolicy())
        {
        }

        public CacheManager(ObjectCache cache, CacheItemPolicy defaultPolicy)
        {
            this.cache = cache;
            this.defaultPolicy = defaultPolicy;
        }

        public object GetCachedItem(string key)
        {
            return cache.Get(key);
        }

        public bool ContainsKey(string key)
        {
            return cache.Contains(key);
        }

        public void AddCacheItem(string key, object item, bool replaceIfExists)
        {
            AddCacheItemWithPolicy(key, item, defaultPolicy, replaceIfExists);
        }

        /// <summary>
        /// A given expiry replaces the default policy's expiry for this item; null keeps the default.
        /// </summary>
        public void AddCacheItem(string key, object item, DateTime? absoluteExpiration, bool replaceIfExists)
        {
            var policy = defaultPolicy;
            if (absoluteExpiration.HasValue)
            {
                policy = new CacheItemPolicy
                {
                    AbsoluteExpiration = new DateTimeOffset(absoluteExpiration.Value),
                    Priority = defaultPolicy.Priority,
                    RemovedCallback = defaultPolicy.RemovedCallback
                };
            }
            AddCacheItemWithPolicy(key, item, policy, replaceIfExists);
        }

        /// <summary>
        /// Without <paramref name="replaceIfExists"/> an existing item under the key is kept.
        /// </summary>
        public void AddCacheItemWithPolicy(string key, object item, CacheItemPolicy policy, bool replaceIfExists)
        {
            if (replaceIfExists)
            {
                cache.Set(key, item, policy);
            }
            else
            {
                cache.Add(key, item, policy);
            }
        }

        public void RemoveCachedItem(string key)
        {
            cache.Remove(key);
        }

        public void ClearKeysThatStartWith(string keyPrefix)
        {
            foreach (var key in cache.Select(pair => pair.Key).Where(key => key.StartsWith(keyPrefix, StringComparison.Ordinal)).ToList())
            {
                cache.Remove(key);
            }
        }

        public void Clear()
        {
            foreach (var key in cache.Select(pair => pair.Key).ToList())
            {
                cache.Remove(key);
            }
        }

        /// <summary>
        /// A snapshot of the items in the cache.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> GetKeyValuePairs()
        {
            return cache.ToList();
        }
    }
}
