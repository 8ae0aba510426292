/*
 * Contract for the login-user directory cache. Groups and attributes are added with an integer
 * time-to-die and read back per user or address. Entries are removed by cache key, and all
 * login-user caches are refreshed in one call. Attributes can be added one at a time or as a
 * name-value dictionary.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Cache
{
    public interface ILoginUserActiveDirectoryCacheManager
    {
        List<ActiveDirectoryGroup> GetCachedGroups(string username);
        void AddActiveDirectoryGroups(string username, List<ActiveDirectoryGroup> groups, int timeToDie);
        string GetCachedAttributeValue(string accountOrEmailAddress, string attributeName);
        void AddActiveDirectoryAttribute(string username, string attributeName, string attributeValue, int timeToDie);
        void RemoveGroupsCache(string cacheKey);
        void RefreshActiveDirectoryLoginUsersCaches();
        void AddActiveDirectoryAttributes(string userName, Dictionary<string, string> attributes, int timeToDie);
    }
}
