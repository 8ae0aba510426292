/*
 * Answers Active Directory questions (user attributes, group lists, group membership, existence
 * and availability checks) by trying the injected cache manager first and, on a miss, opening a
 * connection through the connection factory and querying through an ActiveDirectoryWorker.
 * Directory settings such as the global catalog flag, domain, timeouts and cache lifetime are read
 * from GlobalContextReader inside each method rather than held in fields. Several lookups exist in
 * a primary form, using the configured domain, and an alternate form, using a caller-supplied LDAP
 * query and credentials; the cache records which form produced each entry.
 * ActiveDirectoryServiceException is logged and rethrown, while the ArgumentNullException thrown
 * by argument checks is not caught by those handlers and propagates without logging.
 */
using Nordato.Common.Threading;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Types.ActiveDirectory;
using log4net;
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security;
using System.ServiceModel;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// This class will provide us methods to interrogate Active Directory.
    /// </summary>
    public sealed class ActiveDirectoryService : IActiveDirectoryService
    {
        #region Fields

        /// <summary>
        /// Built in the constructor around the exclusive execution manager; every directory query
        /// in this class is delegated to it.
        /// </summary>
        private readonly ActiveDirectoryWorker activeDirectoryWorker;
        /// <summary>
        /// Holds recipient attributes, login-user attributes, login-user group lists and
        /// group-membership results between calls.
        /// </summary>
        private readonly IActiveDirectoryCacheManager activeDirectoryCacheManagerObject;
        /// <summary>
        /// Supplies both primary connections (domain, catalog flag, timeouts) and alternate
        /// connections (LDAP query plus credentials).
        /// </summary>
        private readonly IActiveDirectoryConnectionFactory connectionFactoryObject;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryService));

        #endregion

        #region CTor

        /// <summary>
        /// Stores the cache manager and connection factory as given and wraps the access manager in
        /// a new worker; no arguments are null-checked here.
        /// </summary>
        public ActiveDirectoryService(IActiveDirectoryCacheManager cacheManager,
            IActiveDirectoryConnectionFactory connectionFactory, IExclusiveExecutionManager<IEnumerable<Group>> accessManager)
        {
            this.activeDirectoryCacheManagerObject = cacheManager;
            this.connectionFactoryObject = connectionFactory;
            this.activeDirectoryWorker = new ActiveDirectoryWorker(accessManager);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Outside a WCF call with a security context, returns the process identity as domain and
        /// user name joined by a backslash, for example "CORP\svc"; inside one, returns the calling
        /// client's Windows identity name.
        /// </summary>
        public string GetClientUserName()
        {
            if (ServiceSecurityContext.Current == null)
            {
                return Environment.UserDomainName + "\\" + Environment.UserName;
            }

            return ServiceSecurityContext.Current.WindowsIdentity.Name;
        }

        /// <summary>
        /// Yields true only when the current thread's user principal resolves to a domain context;
        /// any exception raised while resolving it is logged and turned into false instead of
        /// reaching the caller.
        /// </summary>
        public bool GetWhetherCurrentUserContextIsValid()
        {
            try
            {
                return (UserPrincipal.Current.ContextType == ContextType.Domain);
            }

            catch (Exception e)
            {
                Logger.ErrorFormat("Exception caught when validating the current user principal context: {0}", e);
                return false;
            }
        }

        #region Connection Methods



        /// <summary>
        /// Passes null credentials, so an alternate lookup made through this overload connects with
        /// the LDAP query alone.
        /// </summary>
        public string GetAttributeForRecipient(string accountOrEmailAddress, string userName, string attributeName, bool isPrimaryLookUp, string ldapQuery)
        {
            return this.GetAttributeForRecipient(accountOrEmailAddress, userName, attributeName, isPrimaryLookUp, ldapQuery, null, null);
        }

        /// <summary>
        /// Trims and validates all three keys, then checks the cache; on a miss it queries the
        /// directory in primary or alternate form and caches the result with an absolute expiry and
        /// the lookup kind. The user name is only part of the cache key and is never sent to the
        /// directory.
        /// </summary>
        public string GetAttributeForRecipient(string accountOrEmailAddress, string userName, string attributeName, bool isPrimaryLookUp, string ldapQuery, string userNameParam, SecureString passwordParam)
        {
            string recipientAttribute;

            try
            {
                if (String.IsNullOrWhiteSpace(accountOrEmailAddress))
                {
                    throw new ArgumentNullException("accountOrEmailAddress");
                }

                if (String.IsNullOrWhiteSpace(userName))
                {
                    throw new ArgumentNullException("userName");
                }

                if (String.IsNullOrWhiteSpace(attributeName))
                {
                    throw new ArgumentNullException("attributeName");
                }

                string accountOrEmailAddr = accountOrEmailAddress.Trim();
                string userNam = userName.Trim();
                string attribName = attributeName.Trim();
                string userType = "User";

                // Tests the untrimmed input and only changes the label used in the log messages
                // below.
                if (accountOrEmailAddress.Contains("@"))
                {
                    userType = "Email address";
                }

                // Get the attribute from cache
                recipientAttribute = this.activeDirectoryCacheManagerObject.GetCachedAttribute(accountOrEmailAddr, userNam, attribName);

                // Cache obtained
                if (recipientAttribute != null)
                {
                    Logger.DebugFormat("Obtained Attribute Name: {0}, Attribute Value: {1}, {3}: {2} from the cache.", attribName, recipientAttribute, accountOrEmailAddr, userType);
                    return recipientAttribute;
                }

                Logger.DebugFormat("Cache item for Attribute Name: {0}, {2}: {1} - Cache empty. Getting the attribute from Active Directory.", attribName, accountOrEmailAddr, userType);

                // Primary lookups use the configured catalog flag and domain; alternate lookups
                // need a non-empty LDAP query, otherwise GetAlternateLookUpAttribute throws
                // ArgumentNullException.
                if (isPrimaryLookUp)
                {
                    // Get the attribute from Active Directory
                    bool globalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();
                    string domainName = GlobalContextReader.GetActiveDirectoryDomain();
                    recipientAttribute = this.GetAttribute(accountOrEmailAddr, attribName, globalCatalog, domainName);
                }

                else
                {
                    recipientAttribute = this.GetAlternateLookUpAttribute(accountOrEmailAddr, attribName, ldapQuery, userNameParam, passwordParam);
                }

                // The value logged and cached here may be whatever the worker returned, including
                // null.
                Logger.DebugFormat("Caching: Attribute Name: {0}, Attribute Value: {1}, {3}: {2}.", attribName, recipientAttribute, accountOrEmailAddr, userType);

                // Add to cache
                this.activeDirectoryCacheManagerObject.AddActiveDirectoryAttribute(accountOrEmailAddr, userNam, attribName, recipientAttribute, this.GetAbsoluteActiveDirectoryExpiry(), isPrimaryLookUp);
            }

            catch (ActiveDirectoryServiceException aduEx)
            {
                Logger.Error("Couldn't get the attribute of the recipient.", aduEx);

                throw;
            }

            return recipientAttribute;
        }

        /// <summary>
        /// Unlike the recipient lookup, this checks with IsNullOrEmpty, so whitespace-only input
        /// passes and trims to an empty key. It always uses the primary connection and caches by
        /// account and attribute only.
        /// </summary>
        public string GetAttributeForLoginUser(string accountOrEmailAddress, string attributeName)
        {
            string userAttribute;

            try
            {
                if (String.IsNullOrEmpty(accountOrEmailAddress))
                {
                    throw new ArgumentNullException("accountOrEmailAddress");
                }

                if (String.IsNullOrEmpty(attributeName))
                {
                    throw new ArgumentNullException("attributeName");
                }

                string accountOrEmailAddr = accountOrEmailAddress.Trim();
                string attribName = attributeName.Trim();

                // Get the attribute from cache
                userAttribute = this.activeDirectoryCacheManagerObject.GetCachedLoginUserAttribute(accountOrEmailAddr, attributeName.Trim());

                // Cache obtained
                if (userAttribute != null)
                {
                    Logger.DebugFormat("Obtained Attribute Name: {0}, Attribute Value: {1}, User: {2} from the cache.", attribName, userAttribute, accountOrEmailAddr);
                    return userAttribute;
                }

                Logger.DebugFormat("Cache item for Attribute Name: {0}, User: {1} - Cache empty. Getting the attribute from Active Directory.", attribName, accountOrEmailAddr);

                // Get the attribute from Active Directory
                bool globalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();
                string domainName = GlobalContextReader.GetActiveDirectoryDomain();
                // Passed to the cache as a raw number, the same setting
                // GetAbsoluteActiveDirectoryExpiry treats as minutes.
                int activeDirectoryTimeToDie = GlobalContextReader.GetActiveDirectoryTimeToDie();

                userAttribute = this.GetAttribute(accountOrEmailAddr, attribName, globalCatalog, domainName);

                Logger.DebugFormat("Caching Attribute Name: {0}, Attribute Value: {1}, User: {2}.", attribName, userAttribute, accountOrEmailAddr);

                // Add to cache
                this.activeDirectoryCacheManagerObject.AddLoginUserAttribute(accountOrEmailAddr, attribName, userAttribute, activeDirectoryTimeToDie);
            }

            catch (ActiveDirectoryServiceException aduEx)
            {
                Logger.Error("Couldn't get the attribute of the user.", aduEx);

                throw;
            }

            return userAttribute;
        }

        /// <summary>
        /// Returns cached groups when present; otherwise it asks the global catalog of the domain
        /// taken from the account, without requesting extra group attributes. The result from the
        /// directory is not written to the cache here, unlike the overload that takes
        /// overrideCache.
        /// </summary>
        public IList<ActiveDirectoryGroup> GetGroupsForLoggedInUser(string accountOrEmailAddress)
        {
            List<ActiveDirectoryGroup> ldapGroups;

            try
            {
                if (String.IsNullOrEmpty(accountOrEmailAddress))
                {
                    throw new ArgumentNullException("accountOrEmailAddress");
                }

                string account = accountOrEmailAddress.Trim();

                // Get the groups the user is part of from cache
                ldapGroups = this.activeDirectoryCacheManagerObject.GetCachedLoginUserGroups(account);

                // Cache obtained
                if (ldapGroups != null)
                {
                    Logger.InfoFormat("Obtained groups from the cache, for user: {0}.  Active Directory group count: {1}.", account, ldapGroups.Count);
                    return ldapGroups;
                }

                // Get the groups from Active Directory
                int activeDirectoryClientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
                int directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

                // The global catalog flag is fixed to true, and the domain comes from the account
                // prefix, for example "CORP\svc" gives "CORP".
                IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetConnection(true, this.GetDomainName(account), activeDirectoryClientTimeout, directorySearcherClientTimeout);

                ldapGroups = this.activeDirectoryWorker.GetGroupsFromAccountOrUserName(activeDirectoryConnection, account, null, activeDirectoryClientTimeout);
            }

            catch (ActiveDirectoryServiceException e)
            {
                Logger.Error("Couldn't get the groups for the user.", e);

                throw;
            }

            return ldapGroups;
        }

        /// <summary>
        /// Reads only the cache and never contacts the directory, so it returns null when nothing
        /// is cached for the account.
        /// </summary>
        public IList<ActiveDirectoryGroup> GetCachedGroupsForLoggedInUser(string accountOrEmailAddress)
        {
            if (String.IsNullOrEmpty(accountOrEmailAddress))
            {
                throw new ArgumentNullException("accountOrEmailAddress");
            }

            string account = accountOrEmailAddress.Trim();

            List<ActiveDirectoryGroup> ldapGroups = this.activeDirectoryCacheManagerObject.GetCachedLoginUserGroups(account);

            // Cache obtained
            if (ldapGroups != null)
            {
                Logger.InfoFormat("Obtained groups from the cache, for user: {0}.  Active Directory group count: {1}.", account, ldapGroups.Count);
            }

            return ldapGroups;
        }

        /// <summary>
        /// With overrideCache true the cache read is skipped but the fresh result is still written
        /// back, which refreshes the entry. It uses the configured domain and catalog flag and
        /// requests the configured group attributes.
        /// </summary>
        public IList<ActiveDirectoryGroup> GetGroupsForLoggedInUser(string accountOrEmailAddress, bool overrideCache)
        {
            List<ActiveDirectoryGroup> ldapGroups;

            try
            {
                if (String.IsNullOrEmpty(accountOrEmailAddress))
                {
                    throw new ArgumentNullException("accountOrEmailAddress");
                }

                string account = accountOrEmailAddress.Trim();

                // Get the groups the user is part of from cache
                if (!overrideCache)
                {
                    ldapGroups = this.activeDirectoryCacheManagerObject.GetCachedLoginUserGroups(account);

                    // Cache obtained
                    if (ldapGroups != null)
                    {
                        Logger.InfoFormat("Obtained groups from the cache, for user: {0}.  Active Directory group count: {1}.", account, ldapGroups.Count);
                        return ldapGroups;
                    }
                }

                // Get the groups the user is part of from Active Directory
                bool globalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();
                string domainName = GlobalContextReader.GetActiveDirectoryDomain();
                List<string> groupAttributes = GlobalContextReader.GetActiveDirectoryGroupAttributes();
                int activeDirectoryTimeToDie = GlobalContextReader.GetActiveDirectoryTimeToDie();
                int activeDirectoryClientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
                int directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

                Logger.DebugFormat("Cache item is null for user: {0}. Getting the groups from Active Directory.", account);

                IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetConnection(globalCatalog, domainName, activeDirectoryClientTimeout, directorySearcherClientTimeout);

                ldapGroups = this.activeDirectoryWorker.GetGroupsFromAccountOrUserName(activeDirectoryConnection, account, groupAttributes.ToArray(), activeDirectoryClientTimeout);

                // Only non-empty lists are cached, so an account with no groups is looked up in
                // the directory on every call.
                if (ldapGroups.Count != 0)
                {
                    Logger.DebugFormat("Caching User: {0}. Add the list of groups into the cache. Group count: {1}.", account, ldapGroups.Count);

                    // Add to cache
                    this.activeDirectoryCacheManagerObject.AddLoginUserGroups(account, ldapGroups, activeDirectoryTimeToDie);
                }

                else
                {
                    Logger.DebugFormat("No groups to cache for user: {0}.", account);
                }
            }

            catch (ActiveDirectoryServiceException e)
            {
                Logger.Error("Couldn't get the groups for the user.", e);

                throw;
            }

            return ldapGroups;
        }

        /// <summary>
        /// Never cached: every call connects and asks the worker for the configured list of user
        /// attributes.
        /// </summary>
        public Dictionary<string, string> GetAttributesForLoggedInUser(string accountOrEmailAddress)
        {
            Dictionary<string, string> userAttributes;

            try
            {
                if (String.IsNullOrEmpty(accountOrEmailAddress))
                {
                    throw new ArgumentNullException("accountOrEmailAddress");
                }

                string account = accountOrEmailAddress.Trim();

                // Get the list of attributes from Active Directory
                bool globalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();
                string domainName = GlobalContextReader.GetActiveDirectoryDomain();
                List<string> attributes = GlobalContextReader.GetActiveDirectoryUserAttributes();
                int activeDirectoryClientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
                int directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

                IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetConnection(globalCatalog, domainName, activeDirectoryClientTimeout, directorySearcherClientTimeout);
                userAttributes = this.activeDirectoryWorker.GetUserAttributes(activeDirectoryConnection, account, attributes.ToArray());
            }

            catch (ActiveDirectoryServiceException e)
            {
                Logger.Error("Couldn't get the list of attributes for the user.", e);

                throw;
            }

            return userAttributes;
        }

        /// <summary>
        /// Primary lookup against the configured domain, with no LDAP query or credentials.
        /// </summary>
        public bool IsUserInGroup(string emailAddress, string userName, string searchGroup)
        {
            return this.IsUserInGroup(emailAddress, userName, searchGroup, true, null, null, null);
        }

        /// <summary>
        /// Alternate lookup; the LDAP query must be non-empty or GetActiveDirectoryConnection
        /// throws ArgumentNullException.
        /// </summary>
        public bool IsUserInGroup(string emailAddress, string userName, string searchGroup, string ldapQuery, string userNameParam, SecureString passwordParam)
        {
            return this.IsUserInGroup(emailAddress, userName, searchGroup, false, ldapQuery, userNameParam, passwordParam);
        }

        /// <summary>
        /// Shared body of both public overloads. A cache hit returns at once; on a miss the worker
        /// checks membership over the chosen connection and the answer is cached with an absolute
        /// expiry and the lookup kind.
        /// </summary>
        private bool IsUserInGroup(string emailAddress, string userName, string searchGroup, bool isPrimaryLookUp, string ldapQuery, string userNameParam, SecureString passwordParam)
        {
            bool isUserInGroup = false;

            try
            {
                if (String.IsNullOrEmpty(emailAddress))
                {
                    throw new ArgumentNullException("emailAddress");
                }

                if (String.IsNullOrEmpty(searchGroup))
                {
                    throw new ArgumentNullException("searchGroup");
                }

                string email = emailAddress.Trim();
                string userNam = userName.Trim();
                string group = searchGroup.Trim();
                bool groupMembership;

                // Get the user's membership for the group from the cache
                if (this.activeDirectoryCacheManagerObject.TryGetCachedGroupMembership(email, userNam, group, out groupMembership))
                {
                    Logger.DebugFormat("Obtained cache item for user: {0}. Searched group: {1}.  Searched group status: {2}.", email, group, groupMembership);
                    return groupMembership;
                }

                IActiveDirectoryConnection activeDirectoryConnection = this.GetActiveDirectoryConnection(isPrimaryLookUp, ldapQuery, userNameParam, passwordParam);

                isUserInGroup = this.activeDirectoryWorker.IsUserMemberOfGroup(activeDirectoryConnection, email, group);

                Logger.DebugFormat("Caching User: {0}. Group: {1}, Status: {2}.", email, group, isUserInGroup);

                // Add to cache
                this.activeDirectoryCacheManagerObject.AddSearchGroup(email, userNam, group, isUserInGroup, this.GetAbsoluteActiveDirectoryExpiry(), isPrimaryLookUp);
            }

            catch (ActiveDirectoryServiceException aduEx)
            {
                Logger.Error("Couldn't determine if the user belongs to the search group.", aduEx);

                throw;
            }

            return isUserInGroup;
        }

        /// <summary>
        /// Filters an in-memory group list by a query of the form attribute=term, where the term
        /// may start or end with '*'. "cn=Sales" matches exactly, ignoring case; "cn=*les" matches
        /// suffixes; "cn=Sal*" matches prefixes; "cn=*" returns the list unfiltered; "cn=Sa*les"
        /// throws FormatException. Except for the unfiltered case, the result is a deferred LINQ
        /// query that is only evaluated when the caller enumerates it.
        /// </summary>
        public IEnumerable<ActiveDirectoryGroup> GetGroupsBySearchTerm(IEnumerable<ActiveDirectoryGroup> groups, string attributeQuery)
        {
            string attribute = String.Empty, searchTerm = String.Empty;

            if (String.IsNullOrEmpty(attributeQuery))
            {
                throw new ArgumentNullException("attributeQuery");
            }

            // Without an '=', attribute and term both stay empty; the empty term has no '*', so
            // only attributes with an empty key and value would match.
            string[] attributeTokens = attributeQuery.Split('=');

            // Only the first two tokens are used, so "cn=a=b" searches for "a".
            if (attributeTokens.Count() > 1)
            {
                attribute = attributeTokens[0].Trim();
                searchTerm = attributeTokens[1].Trim();
            }

            IEnumerable<ActiveDirectoryGroup> selectedGroups;

            // Only the first '*' is located; its position alone selects one of the branches below.
            int wildCardIndex = searchTerm.IndexOf('*');

            // No wild card
            if (wildCardIndex == -1)
            {
                // Both the attribute name and the value are compared ordinally, ignoring case.
                selectedGroups = groups.Where(grp => grp.Attributes.Any(item => item.Key.Equals(attribute, StringComparison.OrdinalIgnoreCase) && item.Value.Equals(searchTerm, StringComparison.OrdinalIgnoreCase)));
            }

            // Leading wild card
            else if ((wildCardIndex == 0) && (searchTerm.Length > 1))
            {
                // EndsWith is called without a comparison type, so the suffix test is
                // case-sensitive, unlike the exact match; "*" followed by "*" treats the second
                // star as literal text.
                selectedGroups = groups.Where(grp => grp.Attributes.Any(item => item.Key.Equals(attribute, StringComparison.OrdinalIgnoreCase) && item.Value.EndsWith(searchTerm.Substring(1))));
            }
            
            // *
            else if ((wildCardIndex == 0) && (searchTerm.Length == 1))
            {
                // The attribute name is not checked here, so every group is returned even if none
                // has that attribute.
                selectedGroups = groups;
            }

            // Trailing wild card
            else if (wildCardIndex == (searchTerm.Length - 1))
            {
                // Drops the final '*' and tests the rest as a prefix, again with the default
                // case-sensitive comparison.
                selectedGroups = groups.Where(grp => grp.Attributes.Any(item => item.Key.Equals(attribute, StringComparison.OrdinalIgnoreCase) && item.Value.StartsWith(searchTerm.Substring(0, searchTerm.Length - 1))));
            }
            
            else
            {
                // Reached when the first '*' is neither first nor last, for example in "Sa*les".
                throw new FormatException("The wildcard operation must either be placed at the beginning or the end of the search term");
            }

            return selectedGroups;
        }

        public bool GroupNameExists(string groupName)
        {
            // The worker is given only the name; this class builds no connection for it.
            return this.activeDirectoryWorker.GroupExists(groupName);
        }

        /// <summary>
        /// Builds a primary connection from the current settings and lets the worker probe it.
        /// </summary>
        public bool IsActiveDirectoryOnLine()
        {
            bool globalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();
            string domainName = GlobalContextReader.GetActiveDirectoryDomain();
            int activeDirectoryClientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
            int directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

            IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetConnection(globalCatalog, domainName, activeDirectoryClientTimeout, directorySearcherClientTimeout);

            return this.activeDirectoryWorker.IsActiveDirectoryOnLine(activeDirectoryConnection);
        }

        public bool IsAlternateActiveDirectoryOnLine(string ldapQuery, string userNameParam, SecureString passwordParam)
        {
            // Probes the directory reached through the caller's LDAP query and credentials instead
            // of the configured domain.
            IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetAlternateConnection(ldapQuery, userNameParam, passwordParam);

            return this.activeDirectoryWorker.IsActiveDirectoryOnLine(activeDirectoryConnection);
        }

        public List<string> GetAllGroups(bool prefixWithDomainName, bool useActiveDirectoryGlobalCatalog = false)
        {
            // The domain passed is the process's domain, not one taken from settings or an
            // account.
            return this.activeDirectoryWorker.GetAllActiveDirectoryGroupNames(prefixWithDomainName, useActiveDirectoryGlobalCatalog, Environment.UserDomainName);
        }

        public bool UserNameExists(string userName)
        {
            return this.activeDirectoryWorker.UserExists(userName);
        }
        
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Alternate-form attribute lookup used by GetAttributeForRecipient; an empty LDAP query
        /// throws ArgumentNullException before any connection is made.
        /// </summary>
        private string GetAlternateLookUpAttribute(string accountOrEmailAddress, string attributeName, string ldapQuery, string userNameParam, SecureString passwordParam)
        {
            if (String.IsNullOrEmpty(ldapQuery))
            {
                throw new ArgumentNullException("ldapQuery");
            }

            IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetAlternateConnection(ldapQuery, userNameParam, passwordParam);

            return this.activeDirectoryWorker.GetUserAttribute(activeDirectoryConnection, accountOrEmailAddress, attributeName);
        }

        /// <summary>
        /// Timeouts are read fresh, while the catalog flag and domain come from the caller, which
        /// already read them from settings.
        /// </summary>
        private string GetAttribute(string accountOrEmailAddress, string attributeName, bool globalCatalog, string domainName)
        {
            int activeDirectoryClientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
            int directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

            IActiveDirectoryConnection activeDirectoryConnection = this.connectionFactoryObject.GetConnection(globalCatalog, domainName, activeDirectoryClientTimeout, directorySearcherClientTimeout);

            return this.activeDirectoryWorker.GetUserAttribute(activeDirectoryConnection, accountOrEmailAddress, attributeName);
        }

        /// <summary>
        /// Returns the text before the first backslash, so "CORP\svc" gives "CORP". An account with
        /// no backslash, such as an email address, or one starting with it, gives an empty prefix
        /// and falls back to the process's domain.
        /// </summary>
        private string GetDomainName(string accountOrEmailAddress)
        {
            string domainName = String.Empty;
            string account = accountOrEmailAddress.Trim();

            if (!String.IsNullOrEmpty(account))
            {
                int domainSplitter = account.IndexOf(@"\", StringComparison.InvariantCultureIgnoreCase);

                domainName = (domainSplitter > -1) ? account.Substring(0, domainSplitter).Trim() : String.Empty;
            }

            if (String.IsNullOrEmpty(domainName))
            {
                domainName = Environment.UserDomainName;
            }

            return domainName;
        }

        /// <summary>
        /// Primary lookups use the configured settings; alternate ones require a non-empty LDAP
        /// query and pass the caller's credentials to the factory.
        /// </summary>
        private IActiveDirectoryConnection GetActiveDirectoryConnection(bool isPrimaryLookUp, string ldapQuery, string userNameParam, SecureString passwordParam)
        {
            IActiveDirectoryConnection activeDirectoryConnection;

            if (isPrimaryLookUp)
            {
                activeDirectoryConnection = this.GetPrimaryActiveDirectoryConnection();
            }
            else
            {
                if (String.IsNullOrEmpty(ldapQuery))
                {
                    throw new ArgumentNullException("ldapQuery");
                }

                activeDirectoryConnection = this.connectionFactoryObject.GetAlternateConnection(ldapQuery, userNameParam, passwordParam);
            }

            return activeDirectoryConnection;
        }

        /// <summary>
        /// Same settings as IsActiveDirectoryOnLine, read again on each call so configuration
        /// changes take effect without rebuilding this service.
        /// </summary>
        private IActiveDirectoryConnection GetPrimaryActiveDirectoryConnection()
        {
            bool globalCatalog = GlobalContextReader.GetActiveDirectoryGlobalCatalog();
            string domainName = GlobalContextReader.GetActiveDirectoryDomain();
            int activeDirectoryClientTimeout = GlobalContextReader.GetActiveDirectoryClientTimeout();
            int directorySearcherClientTimeout = GlobalContextReader.GetDirectorySearcherClientTimeout();

            return this.connectionFactoryObject.GetConnection(globalCatalog, domainName, activeDirectoryClientTimeout, directorySearcherClientTimeout);
        }

        /// <summary>
        /// Local time plus the time-to-die setting in minutes; a setting of 30 read at 10:00 gives
        /// an expiry of 10:30.
        /// </summary>
        private DateTime GetAbsoluteActiveDirectoryExpiry()
        {
            int activeDirectoryCacheExpiryInMinutes = GlobalContextReader.GetActiveDirectoryTimeToDie();

            return DateTime.Now.AddMinutes(activeDirectoryCacheExpiryInMinutes);
        }
        
        #endregion
    }
}
