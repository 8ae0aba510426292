/*
 * One stored cache row: its type and key, the item as a string, and its absolute-expiry and
 * last-access times.
 */
using System;

namespace Nordato.Domain.Common.Cache.PersistentCache
{
    public interface IPersistentCacheItem 
    {
        string CacheType { get; set; }
        string Key { get; set; }
        string Item { get; set; }
        DateTime AbsoluteExpiryDateTime { get; set; }
        DateTime LastAccessedDateTime { get; set; }
    }
}
