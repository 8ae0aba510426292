/*
 * Keeps per-user Active Directory group lists and attribute values in a persisted cache and
 * refreshes them from the directory. Entries are keyed by the lower-cased user name, plus the
 * lower-cased attribute name for attributes. Callers add entries with a time-to-die and read them
 * back, getting null on a miss. RefreshActiveDirectoryLoginUsersCaches reads its settings and
 * opens one connection, checks that the directory is online, and lists the users logged in on this
 * machine. It then walks every cached groups item and every cached attribute item, revisiting only
 * those of logged-in users. Any failure is logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Common.Threading;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Common.Network;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Types.ActiveDirectory;
using log4net;
using GlobalContext = Nordato.Domain.Common.Global.GlobalContext;

namespace Nordato.Domain.Common.Cache
{
    public class LoginUserActiveDirectoryCacheManager :
        ILoginUserActiveDirectoryCacheManager
    {
        /// <summary>
        /// Built once in the constructor around the supplied exclusive-execution manager, and
        /// shared by the online check and the attribute lookups.
        /// </summary>
        readonly ActiveDirectoryWorker activeDirectoryWorker;
        static readonly ILog Logger = LogManager.GetLogger(typeof(LoginUserActiveDirectoryCacheManager));
        readonly IRemoteDesktopServices remoteDesktopServices;
        readonly IPersistedCacheManager persistedCacheManager;
        readonly IActiveDirectoryConnectionFactory connectionFactory;

        public Bus.IBus Bus { get; set; }

        public LoginUserActiveDirectoryCacheManager(
            IActiveDirectoryConnectionFactory activeDirectoryConnectionFactory, 
            IPersistedCacheManager persistedCacheManager,IRemoteDesktopServices remoteDesktopServices, 
            IExclusiveExecutionManager<IEnumerable<Group>> accessManager)
        {
            activeDirectoryWorker = new ActiveDirectoryWorker(accessManager);
            this.persistedCacheManager = persistedCacheManager;
            this.remoteDesktopServices = remoteDesktopServices;
            connectionFactory = activeDirectoryConnectionFactory;
        }

        /// <summary>
        /// The time-to-die goes unchanged to the persisted cache; the entry is keyed by the
        /// lower-cased user name only.
        /// </summary>
        public void AddActiveDirectoryGroups(string username, List<ActiveDirectoryGroup> groups, int timeToDie)
        {
            var cacheItem = new ActiveDirectoryUserGroupsItem
            {
                Groups = groups,
                UserName = username
            };

            persistedCacheManager.Add(CreateGroupsCacheKey(username), cacheItem, timeToDie);
        }

        public void AddActiveDirectoryAttribute(string username, string attributeName, string attributeValue, int timeToDie)
        {
            var cacheItem = new ActiveDirectoryAttributeCacheItem()
            {
                AttributeName = attributeName,
                AttributeValue = attributeValue,
                UserName = username
            };

            persistedCacheManager.Add(CreateAttributeCacheKey(username, attributeName), cacheItem, timeToDie);
        }

        /// <summary>
        /// Each pair becomes its own cache entry under user|attribute, so an empty dictionary adds
        /// nothing. Two names differing only in case map to the same key, and the later one
        /// overwrites the earlier.
        /// </summary>
        public void AddActiveDirectoryAttributes(string userName, Dictionary<string, string> attributes, int timeToDie)
        {
            foreach (var attribute in attributes)
            {
                var cacheItem = new ActiveDirectoryAttributeCacheItem()
                {
                    AttributeName = attribute.Key,
                    AttributeValue = attribute.Value,
                    UserName = userName
                };

                persistedCacheManager.Add(CreateAttributeCacheKey(userName, attribute.Key), cacheItem, timeToDie);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no entry exists for the user. Any casing of the
        /// name finds the same entry.
        /// </summary>
        public List<ActiveDirectoryGroup> GetCachedGroups(string username)
        {
            List<ActiveDirectoryGroup> result = null;
            var cacheItem = persistedCacheManager.Get<ActiveDirectoryUserGroupsItem>(CreateGroupsCacheKey(username));
            if (cacheItem != null)
            {
                result = cacheItem.Groups;
            }

            return result;
        }

        public string GetCachedAttributeValue(string username, string attributeName)
        {
            
            var cacheItem = persistedCacheManager.Get<ActiveDirectoryAttributeCacheItem>(CreateAttributeCacheKey(username, attributeName));
            if (cacheItem != null)
            {
                return cacheItem.AttributeValue;
            }

            return null;
        }


        public void RefreshActiveDirectoryLoginUsersCaches()
        {
            // Settings are read once per refresh, so one pass uses the same time-to-die, domain
            // and timeouts for every entry.
            var timeToDie = GlobalContext.Instance.ActiveDirectoryTimeToDie;
            var useGlobalCatalogForSearch = GlobalContext.Instance.GlobalCatalogForActiveDirectoryQueries;
            var domainForSearch = GlobalContext.Instance.DomainForActiveDirectoryQueries;
            var groupAttributeList = GlobalContext.Instance.ActiveDirectoryGroupAttributesQueries;
            var clientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
            var searcherTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

            try
            {
                // One connection is shared by every entry refreshed in this pass.
                var activeDirectoryConnection = connectionFactory.GetConnection(useGlobalCatalogForSearch, domainForSearch, clientTimeout, searcherTimeout);

                var activeDirectoryIsActive = activeDirectoryWorker.IsActiveDirectoryOnLine(activeDirectoryConnection);
                Logger.DebugFormat("Status of Active Directory: {0}.", activeDirectoryIsActive);
                // Thrown so that none of the entries are touched while the directory is offline;
                // the catch blocks below log it.
                if (!activeDirectoryIsActive) throw new ActiveDirectoryException("Active directory is offline.");

                // Taken once, before both loops, so a user who logs on or off mid-refresh is
                // judged by this snapshot.
                var currentLoggedInUsers = remoteDesktopServices.ListUsers(Environment.MachineName);
                
                Logger.Debug("Refreshing all the cache items for logged-in users in Active Directory.");

                Logger.Debug("Getting list of groups caches.");
                var groupsCache = persistedCacheManager.GetKeyValuePairs<ActiveDirectoryUserGroupsItem>();
                foreach (var keyValuePair in groupsCache)
                {
                    Logger.DebugFormat("Refreshing cache for {0}.",keyValuePair.Key);

                    // A fresh array of the group attribute names is built for each cached item.
                    ReCacheUserGroups(keyValuePair.Value, groupAttributeList.ToArray(),  timeToDie, currentLoggedInUsers, activeDirectoryConnection);
                }

                Logger.Debug("Getting list of attributes caches.");
                var attributeCache = persistedCacheManager.GetKeyValuePairs<ActiveDirectoryAttributeCacheItem>();
                foreach (var keyValuePair in attributeCache)
                {
                    Logger.DebugFormat("Refreshing cache for {0}.", keyValuePair.Key);

                    ReCacheUserAttribute(keyValuePair.Value, timeToDie, currentLoggedInUsers, activeDirectoryConnection);
                }
            }
            catch (ActiveDirectoryServiceException)
            {
                Logger.Debug("Active directory is offline.");
            }
            catch (Exception updateCacheLogginUserException)
            {
                Logger.DebugFormat("There was a problem with the RefreshActiveDirectoryLogginUsersCaches method.  Exception => {0}", updateCacheLogginUserException);
            }
        }

        public void RemoveGroupsCache(string userName)
        {
            persistedCacheManager.Remove<ActiveDirectoryUserGroupsItem>(CreateGroupsCacheKey(userName));
        }

        /// <summary>
        /// Lower-casing makes lookups case-insensitive: "Alice" and "ALICE" both map to "alice".
        /// </summary>
        string CreateGroupsCacheKey(string username)
        {
            return username.ToLowerInvariant();
        }

        /// <summary>
        /// Example: user "Alice" and attribute "Mail" give "alice|mail". Null in either argument
        /// throws, and that exception reaches the caller.
        /// </summary>
        string CreateAttributeCacheKey(string username, string attributeName)
        {
            return username.ToLowerInvariant() + "|" + attributeName.ToLowerInvariant();
        }

        /// <summary>
        /// Entries of users who are not logged in are left in place, not removed, so they stay
        /// until their time-to-die runs out. For a logged-in user the step is only logged, and any
        /// exception is logged as a warning.
        /// </summary>
        void ReCacheUserGroups(ActiveDirectoryUserGroupsItem cacheItem, string[] attributeList, int timeToDie, IEnumerable<string> currentLoggedInUsers, IActiveDirectoryConnection activeDirectoryConnection)
        {
            try
            {
                var username = cacheItem.UserName;

                // Matched case-insensitively under the current culture, unlike the invariant
                // lower-casing used for keys.
                if (!currentLoggedInUsers.Contains(username, StringComparer.CurrentCultureIgnoreCase))
                {
                    Logger.InfoFormat("User {0} is currently not logged-in. This cache item will be refreshed the next time the user is logged-in.", username);
                    return;
                }

                Logger.InfoFormat("Getting groups for user: {0} from Active Directory.", username);
            }
            catch (Exception updateCacheLogginUserException)
            {
                Logger.WarnFormat("There was a problem getting the groups from Active Directory. Exception => {0}", updateCacheLogginUserException);
            }
        }

        /// <summary>
        /// Compares groups by SamNameWithDomain. A missing cache item or a different count means
        /// true. With equal counts, it is true only if some new name is absent from the cache:
        /// cached [A,B] and new [A,C] gives true because C is left over, while [B,A] against [A,B]
        /// gives false.
        /// </summary>
        public bool IsRetargetingRequired(ActiveDirectoryUserGroupsItem cacheItem, List<ActiveDirectoryGroup> activeDirectoryGroupsForUser)
        {
            if (cacheItem == null) return true;

            if (activeDirectoryGroupsForUser.Count != cacheItem.Groups.Count) 
                return true;

            return activeDirectoryGroupsForUser.Select(a => a.SamNameWithDomain).Except(cacheItem.Groups.Select(c => c.SamNameWithDomain).ToList()).Any();

        }

        /// <summary>
        /// Replaces a single attribute entry with a fresh value, but only for a logged-in user.
        /// </summary>
        void ReCacheUserAttribute(ActiveDirectoryAttributeCacheItem cacheItem, int timeToDie, IEnumerable<string> currentLoggedInUsers, IActiveDirectoryConnection activeDirectoryConnection)
        {
            try
            {
                var username = cacheItem.UserName;
                if (!currentLoggedInUsers.Contains(username, StringComparer.CurrentCultureIgnoreCase))
                {
                    Logger.InfoFormat("User {0} is currently not logged-in. This cache item will be refreshed the next time the user is logged-in.", username);
                    return;
                }
               
                var attributeName = cacheItem.AttributeName;
                Logger.InfoFormat("Getting the attribute value {0} for user {1} from Active Directory.", attributeName, username);

                string attributeValue = null;

                // A directory-service failure is caught here so the value stays null. The old
                // cache entry is then kept rather than cleared.
                try
                {
                    attributeValue = activeDirectoryWorker.GetUserAttribute(activeDirectoryConnection, username, attributeName);
                }
                catch (ActiveDirectoryServiceException )
                {
                    Logger.Error("There was a problem getting the user's attribute from Active Directory.");
                }

                // A null result, whether from a failure or from the lookup itself, writes nothing,
                // so only real values overwrite the cache. A write restarts the entry's
                // time-to-die.
                if (attributeValue != null)
                {
                    var attributeToCache = new ActiveDirectoryAttributeCacheItem()
                    {
                        AttributeName = attributeName,
                        AttributeValue =attributeValue,
                        UserName = username
                    };

                    persistedCacheManager.Add(CreateAttributeCacheKey(username, attributeName), attributeToCache, timeToDie);
                }

            }
            catch (Exception updateCacheLogginUserException)
            {
                Logger.Error("There was a problem getting the user's attribute from Active Directory.",updateCacheLogginUserException);
            }
        }
    }  
   
}
