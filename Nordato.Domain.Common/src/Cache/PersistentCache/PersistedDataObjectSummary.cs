/*
 * Identifies a persisted cache entry by cache type and key alone, without its stored item or
 * times.
 */
namespace Nordato.Domain.Common.Cache.PersistentCache
{
    public class PersistedDataObjectSummary : IPersistentCacheItemSummary
    {
        public PersistedDataObjectSummary(string cacheType, string key)
        {
            this.CacheType = cacheType;
            this.Key = key;
        }
        public string CacheType { get; set; }
        public string Key { get; set; }
    }
}
