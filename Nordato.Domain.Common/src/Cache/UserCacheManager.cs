/*
 * Caches each login user's Active Directory groups in an in-memory cache, each entry with an
 * absolute expiry set from the configured time-to-die. Adding always replaces the entry for that
 * user and restarts its expiry. Reading returns null when the entry is missing or holds another
 * type.
 */
using System;
using System.Collections.Generic;
using Nordato.Common.Cache;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Types.ActiveDirectory;


namespace Nordato.Domain.Common.Cache
{
    public class UserCacheManager : IUserCacheManager
    {
        readonly ICacheManager cache;

        public UserCacheManager( ICacheManager cache )
        {
            this.cache = cache;
        }

        public void AddActiveDirectoryGroups(string username, List<ActiveDirectoryGroup> groups)
        {
            var userGroupsItem = new ActiveDirectoryUserGroupsItem { Groups = groups , UserName = username};
            // Replacement is forced, so adding again for the same user restarts the expiry window.
            AddActiveDirectoryGroupsWithFullyFormedKey(CreateGroupsCacheKey(username), userGroupsItem);
        }

        public List<ActiveDirectoryGroup> GetCachedGroups(string username)
        {
            List<ActiveDirectoryGroup> result = null;
            ActiveDirectoryUserGroupsItem user;
            // The as cast makes a missing entry and an entry of a different type both give null.
            if ((user = cache.GetCachedItem(CreateGroupsCacheKey(username)) as ActiveDirectoryUserGroupsItem) != null)
            {
                result = user.Groups;
            }

            return result;
        }

        void AddActiveDirectoryGroupsWithFullyFormedKey(string fullKey, ActiveDirectoryUserGroupsItem userGroupsItem )
        {
            var cacheItemPolicy = CreateCacheItemPolicyWithAbsoluteExpiration(System.Runtime.Caching.CacheItemPriority.Default);
            cache.AddCacheItemWithPolicy(fullKey, userGroupsItem, cacheItemPolicy, true);
        }

        System.Runtime.Caching.CacheItemPolicy CreateCacheItemPolicyWithAbsoluteExpiration(System.Runtime.Caching.CacheItemPriority priority)
        {
            // The setting is counted in minutes: 30 read at 10:00 gives an expiry of 10:30,
            // whether or not the entry is read in between.
            var cacheTimeInMinutes = GlobalContextReader.GetActiveDirectoryTimeToDie(); 
            var time = DateTime.Now.AddMinutes(cacheTimeInMinutes);
            var policy = new System.Runtime.Caching.CacheItemPolicy
            {
                Priority = priority,
                AbsoluteExpiration = time
            };

            return policy;
        }
        /// <summary>
        /// Example: "Alice" gives "LoginUserGroups|alice", so any casing of a name finds the same
        /// entry.
        /// </summary>
        string CreateGroupsCacheKey(string username)
        {
            return "LoginUserGroups|" + username.ToLowerInvariant();
        }
    }

}
