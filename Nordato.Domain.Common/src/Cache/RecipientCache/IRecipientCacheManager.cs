/*
 * Contract for the recipient cache, which holds per-recipient attribute values and
 * group-membership flags. Each entry is added with an expiry time and a refresh flag, and each add
 * returns a RecipientCacheItem. Reads go by recipient, user and attribute or group name. Expiry is
 * updated per recipient, and GetSortedListForCulling returns entries in culling order for Remove
 * to take by item.
 */
using Nordato.Domain.Types.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordato.Domain.Common.Cache.RecipientCache
{
    public interface IRecipientCacheManager
    {
       RecipientCacheItem AddAttribute(string recipientName, string userName, string attributeName, string attributeValue, DateTime expiryDateTime, bool canBeRefreshed);
        RecipientCacheItem AddGroupMembership(string recipientName, string userName, string groupName, bool isMember, DateTime expiryDateTime, bool canBeRefreshed);
        string GetAttributeValue(string recipientName, string userName, string attributeName);
        bool TryGetGroupMembership(string recipientName, string userName, string groupName, out bool isInGroup);
        Dictionary<string,RecipientCacheItem> GetKeyValuePairs();
        void UpdateExpiry(string recipientName, DateTime expiryDateTime);
        void Remove(RecipientCacheItem cacheItem);
        IOrderedEnumerable<RecipientCacheItem> GetSortedListForCulling();
    }
}
