/*
 * Generic sliding-expiry cache for reference types that only passes its cache manager and expiry
 * callback to the base class.
 */
using Nordato.Common.Cache;

namespace Nordato.Domain.Common.Cache
{
    public class ConfigurationCollectionCache<T> : SlidingExpiryTypedCacheManager<T> where T:class
    {
        public ConfigurationCollectionCache(ICacheManager cacheManager, ICacheExpiryCallback cacheExpiryCallback) : base(cacheManager, cacheExpiryCallback)
        {
        }
    }
}
