/*
 * Keeps per-recipient attributes and group memberships, plus the users who looked them up, in a
 * persisted cache keyed by recipient name. Writes go through AddRecipientItem, which fetches or
 * creates the recipient and re-adds it with a fresh absolute-expiry policy before the attribute or
 * group is set on the returned object. Reads fetch the recipient, match attribute or group names
 * case-insensitively, and stamp last-accessed times on the recipient, the entry and the calling
 * user. GetSortedListForCulling orders recipients by user count and then by age. RecipientGroup
 * and RecipientUser are the per-recipient entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Runtime.Serialization;
using Nordato.Common.Cache;
using Nordato.Domain.Common.Cache.PersistentCache;

namespace Nordato.Domain.Common.Cache.RecipientCache
{
    using log4net;

    public class RecipientCacheManager : IRecipientCacheManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RecipientCacheManager));
        private readonly IPersistedCacheManager persistedCacheManager;

        /// <summary>
        /// Throws ArgumentNullException when cacheManager is null. persistedCacheManager is stored
        /// as given and backs every read and write.
        /// </summary>
        public RecipientCacheManager(ICacheManager cacheManager, IPersistedCacheManager persistedCacheManager)
        {
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            this.persistedCacheManager = persistedCacheManager;
        }

        /// <summary>
        /// Gets or creates the recipient and resets its expiry. It then adds the attribute or, if
        /// one exists under a case-insensitively equal name, overwrites only its value, leaving
        /// that attribute's CanBeRefreshed as it was. The calling user's last-access time is
        /// stamped last.
        /// </summary>
        public RecipientCacheItem AddAttribute(string recipientName, string userName, string attributeName, string attributeValue, DateTime expiryDateTime, bool canBeRefreshed)
        {
            RecipientCacheItem cacheItem = this.AddRecipientItem(recipientName, expiryDateTime);

            RecipientAttribute attribute = cacheItem.Attributes.FirstOrDefault(a => a.AttributeName.Equals(attributeName, StringComparison.CurrentCultureIgnoreCase));
            if (attribute == null)
            {
                Logger.DebugFormat("Adding new Attribute '{0}' for Recipient '{1}' to Recipient Cache.", attributeName, recipientName);
                attribute = new RecipientAttribute(attributeName, attributeValue, canBeRefreshed);
                cacheItem.Attributes.Add(attribute);
            } 
            else
            {
                attribute.AttributeValue = attributeValue;
            }

            this.UpdateUserLastAccessed(cacheItem, userName);
            return cacheItem;
        }

        /// <summary>
        /// Follows the same flow as AddAttribute for groups. An existing group only has IsMember
        /// overwritten, and its CanBeRefreshed is kept.
        /// </summary>
        public RecipientCacheItem AddGroupMembership(string recipientName, string userName, string groupName, bool isMember, DateTime expiryDateTime, bool canBeRefreshed)
        {
            RecipientCacheItem cacheItem = this.AddRecipientItem(recipientName, expiryDateTime);

            RecipientGroup group = cacheItem.Groups.FirstOrDefault(g => g.GroupName.Equals(groupName, StringComparison.CurrentCultureIgnoreCase));
            if (group == null)
            {
                Logger.DebugFormat("Adding new Group '{0}' for Recipient '{1}' to Recipient Cache.", groupName, recipientName);
                group = new RecipientGroup(groupName, isMember, canBeRefreshed);
                cacheItem.Groups.Add(group);
            } 
            else
            {
                group.IsMember = isMember;
            }

            this.UpdateUserLastAccessed(cacheItem, userName);
            return cacheItem;
        }

        /// <summary>
        /// Returns false with isInGroup false when the recipient is not cached or has no group of
        /// that name. Otherwise it reports the cached membership and stamps the recipient, group
        /// and user. It does not re-add the item, so the expiry is unchanged.
        /// </summary>
        public bool TryGetGroupMembership(string recipientName, string userName, string groupName, out bool isInGroup)
        {
            isInGroup = false;
            RecipientCacheItem cachedRecipient = this.persistedCacheManager.Get<RecipientCacheItem>(recipientName);
            RecipientGroup cachedGroupMembership = cachedRecipient?.Groups.FirstOrDefault(a => a.GroupName.Equals(groupName, StringComparison.CurrentCultureIgnoreCase));
            
            if (cachedGroupMembership == null)
            {
                return false;
            }

            isInGroup = cachedGroupMembership.IsMember;
            cachedRecipient.LastAccessed = DateTime.Now;
            cachedGroupMembership.LastAccessed = cachedRecipient.LastAccessed;
            this.UpdateUserLastAccessed(cachedRecipient, userName);

            return true;
        }

        /// <summary>
        /// Returns null when the recipient or attribute is not cached, and an empty string when the
        /// attribute is cached with a null value. This lets callers tell a miss from a known empty
        /// value.
        /// </summary>
        public string GetAttributeValue(string recipientName, string userName, string attributeName)
        {
            string attributeValue = null;
            RecipientCacheItem cachedRecipient = this.persistedCacheManager.Get<RecipientCacheItem>(recipientName);
            if (cachedRecipient != null)
            {
                RecipientAttribute cachedAttribute = cachedRecipient.Attributes.FirstOrDefault(a => a.AttributeName.Equals(attributeName, StringComparison.CurrentCultureIgnoreCase));
                if (cachedAttribute != null)
                {
                    attributeValue = cachedAttribute.AttributeValue ?? string.Empty;
                    cachedRecipient.LastAccessed = DateTime.Now;
                    cachedAttribute.LastAccessed = DateTime.Now;
                    this.UpdateUserLastAccessed(cachedRecipient, userName);
                }
            }

            return attributeValue;
        }

        /// <summary>
        /// Removes by EmailAddress, which AddRecipientItem sets to the recipientName used as the
        /// cache key, so recipients created there are removed under the same key.
        /// </summary>
        public void Remove(RecipientCacheItem cacheItem)
        {
            this.persistedCacheManager.Remove<RecipientCacheItem>(cacheItem.EmailAddress);
        }

        /// <summary>
        /// Copies the persisted entries into a new dictionary, skipping any whose value is null.
        /// </summary>
        public Dictionary<string, RecipientCacheItem> GetKeyValuePairs()
        {
            Dictionary<string, RecipientCacheItem> keyValuePairs = new Dictionary<string, RecipientCacheItem>();

            foreach (KeyValuePair<string, RecipientCacheItem> item in this.persistedCacheManager.GetKeyValuePairs<RecipientCacheItem>())
            {
                RecipientCacheItem recipient = item.Value;
                if (recipient != null)
                {
                    keyValuePairs.Add(item.Key, recipient);
                }
            }

            return keyValuePairs;
        }

        /// <summary>
        /// Re-adds an already cached recipient under a new policy to move its absolute expiry. A
        /// recipient that is not cached is not created.
        /// </summary>
        public void UpdateExpiry(string recipientName, DateTime expiryDateTime)
        {
            RecipientCacheItem cachedRecipient = this.persistedCacheManager.Get<RecipientCacheItem>(recipientName);
            if (cachedRecipient != null)
            {
                Logger.DebugFormat("Expiry for Recipient '{0}' updated to {1}", recipientName, expiryDateTime);
                this.persistedCacheManager.Add(recipientName, cachedRecipient, this.CreateCacheItemPolicy(expiryDateTime));
            }
        }

        /// <summary>
        /// Sorts by user count ascending, then by oldest LastAccessed. Example: A (1 user, 10:00),
        /// B (1 user, 09:00) and C (3 users, 08:00) sort as B, A, C. The dictionary is built when
        /// this is called, but sorting runs only when the result is enumerated.
        /// </summary>
        public IOrderedEnumerable<RecipientCacheItem> GetSortedListForCulling()
        {
            return this.GetKeyValuePairs().Select(x => x.Value).OrderBy(u => u.Users.Count).ThenBy(l => l.LastAccessed);
        }

        /// <summary>
        /// Each add or expiry update builds a fresh policy whose DateTime becomes the absolute
        /// expiration, and attaches RemovedCallback to it.
        /// </summary>
        private CacheItemPolicy CreateCacheItemPolicy(DateTime absoluteExpiration)
        {
            CacheItemPolicy policy = new CacheItemPolicy { Priority = CacheItemPriority.Default, AbsoluteExpiration = absoluteExpiration, };
            policy.RemovedCallback += this.RemovedCallback;
            return policy;
        }

        /// <summary>
        /// Only logs. It ignores values that are not PersistableCacheItem and removals with reason
        /// Removed, so only other reasons, such as expiry or eviction, are reported.
        /// </summary>
        private void RemovedCallback(CacheEntryRemovedArguments arguments)
        {
            PersistableCacheItem persistableCacheItem = arguments.CacheItem.Value as PersistableCacheItem;
            if (persistableCacheItem == null || arguments.RemovedReason == CacheEntryRemovedReason.Removed)
            {
                return;
            }

            RecipientCacheItem cachedRecipient = persistableCacheItem.CacheValue as RecipientCacheItem;
            if (cachedRecipient != null)
            {
                Logger.DebugFormat("Recipient '{0}' removed from Cache. Reason: {1}.", cachedRecipient.EmailAddress, arguments.RemovedReason);
            }
        }

        /// <summary>
        /// Fetches the cached recipient or creates one whose EmailAddress is recipientName. It then
        /// always re-adds it with a new policy, so every add call resets the absolute expiry to
        /// expiryDateTime.
        /// </summary>
        private RecipientCacheItem AddRecipientItem(string recipientName, DateTime expiryDateTime)
        {
            RecipientCacheItem cacheItem = this.persistedCacheManager.Get<RecipientCacheItem>(recipientName);
            if (cacheItem == null)
            {
                cacheItem = new RecipientCacheItem
                {
                    EmailAddress = recipientName
                };

                Logger.DebugFormat("Adding new Recipient '{0}' to Recipient Cache.", recipientName);
            }

            Logger.DebugFormat("Expiry for Recipient '{0}' set to {1}", recipientName, expiryDateTime);
            this.persistedCacheManager.Add(recipientName, cacheItem, this.CreateCacheItemPolicy(expiryDateTime));
            return cacheItem;
        }

        /// <summary>
        /// Finds the user case-insensitively, adds a new RecipientUser if none matches, and stamps
        /// DateTime.Now. The Users count this grows is the first sort key in
        /// GetSortedListForCulling.
        /// </summary>
        private void UpdateUserLastAccessed(RecipientCacheItem cacheItem, string userName)
        {
            RecipientUser recipientUser = cacheItem.Users.FirstOrDefault(u => u.UserName.Equals(userName, StringComparison.CurrentCultureIgnoreCase));
            if (recipientUser == null)
            {
                recipientUser = new RecipientUser {UserName = userName};
                cacheItem.Users.Add(recipientUser);
            }

            recipientUser.LastAccessed = DateTime.Now;
        }
    }

    /// <summary>
    /// Group membership entry for one recipient. GroupName and CanBeRefreshed have private setters,
    /// so outside the type only the constructor or the data-contract serializer sets them. IsMember
    /// is changed in place by AddGroupMembership.
    /// </summary>
    [DataContract]
    public class RecipientGroup : LastAccessedCacheItem
    {
        public RecipientGroup(string groupName, bool isMember, bool canBeRefreshed)
        {
            this.GroupName = groupName;
            this.IsMember = isMember;
            this.CanBeRefreshed = canBeRefreshed;
        }

        [DataMember]
        public string GroupName
        {
            get; private set;
        }

        [DataMember]
        public bool IsMember
        {
            get; set;
        }

        [DataMember]
        public bool CanBeRefreshed
        {
            get; private set;
        }        
    }

    /// <summary>
    /// One user who looked up a recipient, matched by UserName in UpdateUserLastAccessed.
    /// LastAccessed marks that user's latest lookup.
    /// </summary>
    public class RecipientUser : LastAccessedCacheItem
    {
        public string UserName { get; set; }
    }
}
