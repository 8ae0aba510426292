/*
 * Base for recipient cache items that records when the item was last used and judges whether it is
 * still fresh.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Domain.Common.Cache.RecipientCache
{
    [DataContract]
    public abstract class LastAccessedCacheItem
    {
        protected LastAccessedCacheItem()
        {
            LastAccessed = DateTime.Now;
        }

        /// <summary>
        /// Not marked DataMember, so data-contract serialisation leaves it out.
        /// </summary>
        public DateTime LastAccessed { get; set; }

        /// <summary>
        /// The comparison is strict. Accessed 10 minutes ago with an idle time of 15 gives true,
        /// while an idle time of 10 gives false.
        /// </summary>
        public bool RecentlyUsed(int idleTimeMinutes)
        {
            return (DateTime.Now - LastAccessed).TotalMinutes < idleTimeMinutes;
        }
    }
}
