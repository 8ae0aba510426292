using Nordato.Common.Cache;

namespace Nordato.Domain.Common.Cache
{
    /// <summary>
    /// Adds sliding expiry and forwards expirations to an optional callback with the caller's key.
    /// </summary>
    public class SlidingExpiryTypedCacheManager<T> : TypedCacheManager<T> where T : class
    {
        private readonly ICacheExpiryCallback cacheExpiryCallback;
        private System.Runtime.Caching.CacheItemPolicy cacheItemPolicy;
        private float? cacheItemPolicyExpiryHours;

        public SlidingExpiryTypedCacheManager(ICacheManager cacheManager, ICacheExpiryCallback cacheExpiryCallback) : base(cacheManager)
        {
            this.cacheExpiryCallback = cacheExpiryCallback;
        }

        /// <summary>
        /// Returns the policy so the caller can reuse or inspect it.
        /// </summary>
        public System.Runtime.Caching.CacheItemPolicy AddItemToCache(string key, T item, float cacheExpiryInHours, bool replaceIfExists = false)
        {
            var policy = CreateCacheItemPolicy(cacheExpiryInHours);
            this.CacheManager.AddCacheItemWithPolicy(CreateCacheKey(key), item, policy, replaceIfExists);
            return policy;
        }

        private System.Runtime.Caching.CacheItemPolicy CreateCacheItemPolicy(float cacheExpiryHours)
        {
            // only create the the cache item policy if if we have not already created one with the same expiry settings
            // this will enable our host process to create an item cache policy on startup based on the required expiry hours
            // and then use it for all future cache item policies
            if (cacheItemPolicy == null || !cacheItemPolicyExpiryHours.HasValue || !cacheExpiryHours.Equals(cacheItemPolicyExpiryHours.Value))
            {
                cacheItemPolicyExpiryHours = cacheExpiryHours;
                var policy = new ProfileManagerCachePolicy();
                // Fractional hours are allowed, e.g. 0.5 gives a 30-minute sliding window.
                cacheItemPolicy = policy.CreateCacheItemPolicyWithExpiration(System.Runtime.Caching.CacheItemPriority.Default, System.TimeSpan.FromHours(cacheExpiryHours), CacheEntryRemoved);
            }

            return cacheItemPolicy;
        }

        private void CacheEntryRemoved(System.Runtime.Caching.CacheEntryRemovedArguments cacheEntryRemovedArguments)
        {
            if (cacheEntryRemovedArguments.RemovedReason == System.Runtime.Caching.CacheEntryRemovedReason.Expired && cacheExpiryCallback != null)
            {
                var key = cacheEntryRemovedArguments.CacheItem.Key;
                // Converts the stored key back to the key the caller passed in, before notifying.
                var originalKey = GetOriginalKey(key);
                cacheExpiryCallback.CacheEntryExpired(originalKey, cacheEntryRemovedArguments.CacheItem.Value);
            }
        }
    }
}
