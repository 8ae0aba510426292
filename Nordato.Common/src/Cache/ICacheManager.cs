using System;
using System.Collections.Generic;
using System.Runtime.Caching;

namespace Nordato.Common.Cache
{
    /// <summary>
    /// A keyed object cache; <see cref="CacheManager"/> keeps it in a System.Runtime.Caching cache.
    /// </summary>
    public interface ICacheManager
    {
        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        object GetCachedItem(string key);

        bool ContainsKey(string key);

        void AddCacheItem(string key, object item, bool replaceIfExists);

        /// <summary>
        /// A null expiry means the implementation's default policy applies.
        /// </summary>
        void AddCacheItem(string key, object item, DateTime? absoluteExpiration, bool replaceIfExists);

        /// <summary>
        /// With replaceIfExists false, an item already under the key is kept.
        /// </summary>
        void AddCacheItemWithPolicy(string key, object item, CacheItemPolicy policy, bool replaceIfExists);

        void RemoveCachedItem(string key);

        void ClearKeysThatStartWith(string keyPrefix);

        void Clear();

        IEnumerable<KeyValuePair<string, object>> GetKeyValuePairs();
    }
}
