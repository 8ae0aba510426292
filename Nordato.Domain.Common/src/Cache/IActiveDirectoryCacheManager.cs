/*
 * Declares one cache front for directory lookups: per-recipient attributes and group checks,
 * login-user attributes and groups, and plain user groups, plus refresh and cull passes over
 * recipient entries. Login-user entries take an integer time-to-die. Recipient entries take a
 * maximum expiry date and a flag for whether they may be refreshed. Groups added through
 * AddUserGroups take no lifetime.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Cache
{
    public interface IActiveDirectoryCacheManager
    {
        void RemoveCachedItem(string cacheKey);
        string GetCachedAttribute(string recipientName, string userName, string attributeName);
        string GetCachedLoginUserAttribute(string username, string attributeName);
        bool TryGetCachedGroupMembership(string userEmail, string userName, string groupName, out bool isInGroup);
        List<ActiveDirectoryGroup> GetCachedLoginUserGroups(string username);
        void RemoveGroupsLoggedInUserCachedItem(string cacheKey);
        void AddLoginUserGroups(string username, List<ActiveDirectoryGroup> groups, int timeToDie);
        void AddUserGroups(string username, List<ActiveDirectoryGroup> groups);
        void AddActiveDirectoryAttribute(string recipientName, string userName, string attributeName, string attributeValue, DateTime maximumExpiryDate, bool canBeRefreshed);
        void AddLoginUserAttribute(string username, string attributeName, string attributeValue, int timeToDie);
        void AddSearchGroup(string userEmail, string userName, string searchGroup, bool groupFound, DateTime maximumExpiryDate, bool canBeRefreshed);
        void RefreshRecipientCache(bool activeDirectoryUseGlobalCatalog, string activeDirectoryDomainName, int activeDirectoryIdleTimeMinutes, int timeToDieMinutes, bool loggedinUsersOnly);
        /// <summary>
        /// The size limit is named in bytes, while ISystemConfigSource reads it in megabytes, so a
        /// value taken from there must be converted first; for example, 10 MB is 10 × 1048576 =
        /// 10485760 bytes.
        /// </summary>
        void CullRecipientCache(int timeToDieMinutes, int maxCacheSizBytes);
        void AddLoginUserAttributes(string username, Dictionary<string, string> attributes, int timeToDie);
    }
}
