/*
 * Typed sliding-expiry cache for ConfigContainerSummary values. The item class wraps the summary
 * so it can be stored through the base cache manager and expiry callback.
 */
using Nordato.Common.Cache;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common.Cache
{
    public class ConfigContainerSummaryCache : SlidingExpiryTypedCacheManager<ConfigContainerSummaryCacheItem>
    {
        public ConfigContainerSummaryCache(ICacheManager cacheManager, ICacheExpiryCallback cacheExpiryCallback) : base(cacheManager, cacheExpiryCallback)
        {
        }
    }

    public class ConfigContainerSummaryCacheItem
    {
        public virtual ConfigContainerSummary ConfigContainerSummary { get; set; }
    }
}
