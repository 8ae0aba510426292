/*
 * Holds one persisted cache entry as plain settable properties: the cache type and key that
 * identify it, the stored item as a string, and its last-access and absolute-expiry times. The
 * constructor only copies its arguments without checking them.
 */
using System;

namespace Nordato.Domain.Common.Cache.PersistentCache
{
    public class PersistedDataObject : IPersistentCacheItem
    {
        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        public PersistedDataObject(string cacheType, string key, string item, DateTime lastAccessedDateTime, DateTime absoluteExpiryDateTime)
        {
            this.CacheType = cacheType;
            this.Key = key;
            this.Item = item;
            this.AbsoluteExpiryDateTime = absoluteExpiryDateTime;
            this.LastAccessedDateTime = lastAccessedDateTime;
        }
        public string CacheType { get; set; }
        public string Key { get; set; }
        public string Item { get; set; }
        public DateTime AbsoluteExpiryDateTime { get; set; }
        public DateTime LastAccessedDateTime { get; set; }
    }
}
