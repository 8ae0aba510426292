/*
 * Storage contract for persistent cache rows, addressed by cache type plus key. Add, update and
 * remove each come in a single-item and a batch form. RemoveCacheItem's key defaults to null.
 * Reads return either one item by type and key, or all stored items.
 */
using System.Collections.Generic;
using Nordato.Domain.Common.DataAccess;

namespace Nordato.Domain.Common.Cache.PersistentCache
{
    public interface IPeristentCacheDataProvider
    {
        void AddCacheItem(IPersistentCacheItem persistentCacheItem);
        void AddCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems);
        void UpdateCacheItem(IPersistentCacheItem persistentCacheItem);
        void UpdateCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems);
        void RemoveCacheItem(string cacheType, string key = null);
        void RemoveCacheItems(IEnumerable<IPersistentCacheItem> persistentCacheItems);
        IPersistentCacheItem GetCacheItem(string cacheType, string key);
        List<IPersistentCacheItem> GetAllCacheItems();
    }
}
