/*
 * Builds sliding-expiration cache policies whose removal callback forwards to a caller-supplied
 * handler only when an entry has expired.
 */
using System;
using System.Runtime.Caching;

namespace Nordato.Domain.Common.Cache
{
    public class ProfileManagerCachePolicy
    {
        public delegate void ProfileManagerCacheEntryExpiredCallBack(CacheEntryRemovedArguments cacheEntryRemovedArguments);

        private readonly object syncLock = new object();
        /// <summary>
        /// One field per instance: each call to CreateCacheItemPolicyWithExpiration overwrites it,
        /// so every policy made by this instance reports to the latest handler.
        /// </summary>
        private ProfileManagerCacheEntryExpiredCallBack externalCallback;

        public CacheItemPolicy CreateCacheItemPolicyWithExpiration(CacheItemPriority priority, TimeSpan slidingExpiration, ProfileManagerCacheEntryExpiredCallBack profileManagerExternalCallback)
        {
            externalCallback = profileManagerExternalCallback;
            var policy = new CacheItemPolicy
                {
                    Priority = priority,
                    SlidingExpiration = slidingExpiration
                };

            // Registers the private filter rather than the external handler, so removals for other
            // reasons are dropped.
            policy.RemovedCallback += ExpiredCallback;
            return policy;
        }

        private void ExpiredCallback(CacheEntryRemovedArguments arguments)
        {
            // Serialises handler calls made through this instance when several entries expire
            // together.
            lock (syncLock)
            {
                if (arguments.RemovedReason == CacheEntryRemovedReason.Expired)
                {
                    if (externalCallback != null)
                        externalCallback(arguments);
                }
            }
        }

     
    }

}
