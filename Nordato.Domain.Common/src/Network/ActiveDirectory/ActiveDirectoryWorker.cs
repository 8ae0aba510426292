/*
 * Answers Active Directory questions about users and groups: attribute values, membership of a
 * named group, the full nested group list, whether a SAM-style account or group exists, and the
 * group names of a domain. GetUserAttributes, IsUserMemberOfGroup and
 * GetGroupsFromAccountOrUserName share one flow. Each checks its arguments and treats input
 * containing '@' as an email address and anything else as a SAM account string reduced to its
 * UserName. Each then hands the lookup to ActiveDirectorySearcher or RecursiveGroupFinder and
 * wraps any failure in ActiveDirectoryException. Elapsed times are measured and logged only when
 * debug logging is enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using Log4NetLogManager = log4net.LogManager;
using Log4NetLogger = log4net.ILog;
using SysEnvironment = System.Environment;
using Log4NetLoggerName = log4net.Repository.Hierarchy.Logger;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using Nordato.Common.Threading;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    internal class ActiveDirectoryWorker : IActiveDirectoryWorker
    {
        private static readonly Log4NetLogger Logger = Log4NetLogManager.GetLogger(typeof(ActiveDirectoryWorker));
        /// <summary>
        /// Used only by GetGroupsFromAccountOrUserName, which hands it the nested-group retrieval
        /// as a function of a cancellation token, together with a time limit in milliseconds.
        /// </summary>
        private readonly IExclusiveExecutionManager<IEnumerable<Group>> _recursiveGroupFinderAccessManager;
        /// <summary>
        /// One searcher instance kept for GetUserAttributes; the membership methods create a fresh
        /// RecursiveGroupFinder per call instead.
        /// </summary>
        private readonly ActiveDirectorySearcher _searcher;

        public ActiveDirectoryWorker(IExclusiveExecutionManager<IEnumerable<Group>> accessManager)
        {
            _recursiveGroupFinderAccessManager = accessManager;
            _searcher = new ActiveDirectorySearcher();
        }

        /// <summary>
        /// Looks up a single trimmed attribute through GetUserAttributes and turns the 'nothing
        /// found' cases (unknown user, null searcher, attribute absent on the user) into null
        /// rather than an exception; argument and connection failures still throw as in
        /// GetUserAttributes.
        /// </summary>
        public string GetUserAttribute(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string attributeName)
        {
            string result;
            if (!GetUserAttributes(activeDirectoryConnection, accountOrEmailAddress, new[] { attributeName.Trim() }).TryGetValue(attributeName, out result))
            {
                return null;
            }
            return result;
        }

        public Dictionary<string, string> GetUserAttributes(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string[] attributeToLocate)
        {
            // These checks run before the try block, so callers receive
            // ActiveDirectoryConnectionException, ArgumentNullException or ArgumentException
            // unwrapped, not the ActiveDirectoryException used for lookup failures.
            if (activeDirectoryConnection == null)
            {
                throw new ActiveDirectoryConnectionException("Active Directory connection object is null.");
            }

            if (string.IsNullOrEmpty(accountOrEmailAddress))
            {
                throw new ArgumentNullException("accountOrEmailAddress");
            }

            if (attributeToLocate == null)
            {
                throw new ArgumentException("attributeToLocate");
            }

            // The stopwatch is always allocated but is started, stopped and reported only under
            // IsDebugEnabled, so timing costs nothing when debug logging is off.
            var sw = new Stopwatch();
            if (Logger.IsDebugEnabled)
            {
                sw.Start();
            }

            var results = new Dictionary<string, string>();

            try
            {
                string emailAddress = string.Empty;
                string userName = string.Empty;
                string messageDescription;
                var trimmedParameter = accountOrEmailAddress.Trim();
                if (trimmedParameter.Contains("@"))
                {
                    emailAddress = trimmedParameter;
                    messageDescription = "Email Address";
                }
                else
                {
                    userName = ActiveDirectoryHelper.GetAccountStringsFromSamName(trimmedParameter).UserName;
                    messageDescription = "User";
                }

                // A null DirectorySearcherObject is not an error here: it is logged at debug level
                // and an empty dictionary is returned.
                DirectorySearcher searcher = activeDirectoryConnection.DirectorySearcherObject;
                if (searcher != null)
                {
                    SearchResult result = _searcher.UserSearchResult(searcher, userName, emailAddress, attributeToLocate);
                    if (result != null)
                    {
                        foreach (var attributeItem in attributeToLocate)
                        {
                            // Logs at Info level once per requested attribute, so a long attribute
                            // list produces one entry per name even when debug logging is off.
                            Logger.Info(messageDescription + " " + trimmedParameter + " : Getting the value from Active Directory for attribute: " + attributeItem + ".");

                            if (!result.Properties.Contains(attributeItem))
                            {
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Debug("Cannot find the attribute: " + attributeItem + ".");
                                }
                            }
                            else
                            {
                                // Multi-valued properties are collapsed into one string by
                                // ResultItem.GetMultiValueAttributeString before they are stored.
                                string attributeValue = ResultItem.GetMultiValueAttributeString(result.Properties[attributeItem]);
                                // Dictionary.Add throws on a repeated key, so listing the same
                                // attribute twice in attributeToLocate ends in the
                                // ActiveDirectoryException raised by the catch below.
                                results.Add(attributeItem, attributeValue);

                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Debug("Attribute was found: " + attributeItem + ", Value: " + attributeValue + ".");
                                }
                            }
                        }
                    }
                    else if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Cannot find the user: " + trimmedParameter + ".");
                    }
                }
                else if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Directory searcher is null.");
                }
            }
            catch (Exception exception)
            {
                // Every exception from parsing, searching or reading properties is wrapped, with
                // its full type name in the message and the original kept as the inner exception.
                throw new ActiveDirectoryException("The " + exception.GetType().FullName + " exception was caught when getting the collection of attributes for a user from Active Directory. See inner exception for details", exception);
            }
            // Reached only on success; a wrapped exception skips the timing log.
            if (Logger.IsDebugEnabled)
            {
                sw.Stop();
                Logger.Debug(string.Format("GetUserAttributes total process time: {0}.", sw.ElapsedMilliseconds));
            }
            return results;
        }

        /// <summary>
        /// Reports false with a warning only when an ActiveDirectoryServiceException escapes the
        /// check; any other exception reaches the caller, including the one thrown for a null
        /// connection unless it derives from that type.
        /// </summary>
        public bool IsActiveDirectoryOnLine(IActiveDirectoryConnection activeDirectoryConnection)
        {
            bool result = false;
            try
            {
                if (activeDirectoryConnection == null)
                {
                    throw new ActiveDirectoryConnectionException("Active Directory connection object is null.");
                }
                result = activeDirectoryConnection.IsActiveDirectoryAvailable();
            }
            catch (ActiveDirectoryServiceException serviceException)
            {
                Logger.Warn("Cannot open the Active Directory connection.", serviceException);
            }

            return result;
        }

        /// <summary>
        /// Checks membership including nested groups: RecursiveGroupFinder first asks the Windows
        /// principal API, then follows the user's primary group and memberOf chains until it meets
        /// a group whose SAM name matches groupName case-insensitively.
        /// </summary>
        public bool IsUserMemberOfGroup(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string groupName)
        {
            if (activeDirectoryConnection == null)
            {
                throw new ActiveDirectoryConnectionException("Active Directory connection object is null.");
            }
            if (string.IsNullOrEmpty(accountOrEmailAddress))
            {
                throw new ArgumentNullException("accountOrEmailAddress");
            }
            if (string.IsNullOrEmpty(groupName))
            {
                throw new ArgumentNullException("groupName");
            }

            // Unlike the other lookups, the stopwatch stays null unless debug logging is on, and
            // it is reported from the finally block, so the time is logged whether the call
            // returns true, returns false or throws.
            Stopwatch sw = null;
            if (Logger.IsDebugEnabled)
            {
                sw = new Stopwatch();
                sw.Start();
            }
            try
            {
                string emailAddress = string.Empty;
                string userName = string.Empty;

                var trimmedParam = accountOrEmailAddress.Trim();
                if (trimmedParam.Contains("@"))
                {
                    emailAddress = trimmedParam;
                }
                else
                {
                    userName = ActiveDirectoryHelper.GetAccountStringsFromSamName(trimmedParam).UserName;
                }

                // This path is not routed through the exclusive execution manager, so it has no
                // time limit or cancellation token.
                var recursiveGroupFinder = new RecursiveGroupFinder();
                return recursiveGroupFinder.IsUserMemberOfGroup(activeDirectoryConnection, userName, emailAddress, groupName.Trim());
            }
            catch (Exception exception)
            {
                throw new ActiveDirectoryException("The " + exception.GetType().FullName + " exception was caught when checking if the user belongs to the search group in Active Directory. See inner exception for details.", exception);
            }
            finally
            {
                if (Logger.IsDebugEnabled && sw != null)
                {
                    sw.Stop();
                    Logger.Debug(string.Format("IsUserMemberOfGroup total process time: {0}.", sw.ElapsedMilliseconds));
                }
            }
        }

        /// <summary>
        /// Collects every group reached from the user's primary group and memberOf chains, each
        /// wrapped as ActiveDirectoryGroup. A null attributeToLocate is allowed:
        /// RetrieveUsersGroups then requests ActiveDirectoryHelper.DefaultGroupAttributes.
        /// </summary>
        public List<ActiveDirectoryGroup> GetGroupsFromAccountOrUserName(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string[] attributeToLocate, int activeDirectoryTimeoutSec)
        {
            if (activeDirectoryConnection == null)
            {
                throw new ActiveDirectoryConnectionException("Failed to connect to Active Directory, please check network status.");
            }

            if (string.IsNullOrEmpty(accountOrEmailAddress))
            {
                throw new ArgumentNullException("accountOrEmailAddress");
            }

            var sw = new Stopwatch();
            if (Logger.IsDebugEnabled)
            {
                sw.Start();
            }

            var groups = new List<ActiveDirectoryGroup>();

            try
            {
                string emailAddress = string.Empty;
                string userName = string.Empty;

                var trimmedParameter = accountOrEmailAddress.Trim();
                if (trimmedParameter.Contains("@"))
                {
                    emailAddress = trimmedParameter;
                }
                else
                {
                    userName = ActiveDirectoryHelper.GetAccountStringsFromSamName(trimmedParameter).UserName;
                }

                Logger.Info("Getting nested groups for user " + trimmedParameter + ".");

                var finder = new RecursiveGroupFinder();
                // The timeout is converted from seconds to milliseconds, so 30 becomes 30000; the
                // supplied token lets RetrieveUsersGroups stop between group lookups, and an
                // OperationCanceledException reaching this method is wrapped like any other
                // failure.
                IEnumerable<Group> collection = _recursiveGroupFinderAccessManager.Invoke(cancelToken => finder.RetrieveUsersGroups(cancelToken, activeDirectoryConnection, userName, emailAddress, attributeToLocate),
                    activeDirectoryTimeoutSec * 1000);
                // A null result from the manager is treated as no groups, giving an empty list.
                if (collection != null)
                {
                    foreach (var item in collection)
                    {
                        groups.Add(new ActiveDirectoryGroup(item));
                    }
                }
            }
            catch (Exception exception)
            {
                throw new ActiveDirectoryException("The " + exception.GetType().FullName + " exception was caught when getting the groups from Active Directory. See inner exception for details", exception);
            }
            if (Logger.IsDebugEnabled)
            {
                sw.Stop();
                Logger.Debug(string.Format("GetGroupsFromAccountOrUserName total process time: {0}.", sw.ElapsedMilliseconds));
            }
            return groups;
        }

        /// <summary>
        /// This will search the Local SAM database for a local user
        /// **This can also lookup a domain/AD user.
        /// </summary>
        /// <param name="userName">The name of the account using Sam: domainName\accountName or .\accountName for local machine accounts</param>
        /// <returns>if this returns true then you know the account exists</returns>
        internal bool UserExists(string userName)
        {
            // Only 'domain\account' strings are looked up; null, blank or backslash-free input
            // returns false without any query. A domain of '.' or one equal to
            // Environment.MachineName (ignoring case) uses the local machine store, and anything
            // else binds to that domain. Failures creating the context or searching are not caught
            // here.
            bool exists = false;
            if (!string.IsNullOrWhiteSpace(userName))
            {
                userName = userName.Trim();
                // The first backslash splits the name: 'a\b\c' gives domain 'a' and account 'b\c'.
                // Only the domain part is trimmed.
                var i = userName.IndexOf(@"\", StringComparison.Ordinal);
                if (i > -1)
                {
                    string domain = userName.Substring(0, i).Trim();
                    string user = userName.Substring(i + 1, userName.Length - i - 1);

                    PrincipalContext principlaContext;
                    if (domain == "." || string.Equals(domain, SysEnvironment.MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        principlaContext = new PrincipalContext(ContextType.Machine);
                    }
                    else
                    {
                        principlaContext = new PrincipalContext(ContextType.Domain, domain);
                    }

                    // Both the context and the found principal are disposed; FindByIdentity
                    // returns null when no account with that SAM name exists, which yields false.
                    using (principlaContext)
                    {
                        using (UserPrincipal up = UserPrincipal.FindByIdentity(principlaContext, IdentityType.SamAccountName, user))
                        {
                            exists = up != null;
                        }
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// This will search the Local SAM database for a local group
        /// **This can also lookup a domain/AD group.
        /// </summary>
        /// <param name="groupName">The name of the group using Sam: domainName\groupName or .\groupName for local machine accounts</param>
        /// <returns>if this returns true then you know the group exists</returns>
        /// <remarks>
        /// There is a bug in the in the method (used to search for local/domain groups: PrincipalcontextLocalGroup.FindUserGroup()) of the LocalGroup class 
        ///  that causes it to throw an exception with this message:
        ///
        /// "The trust relationship between the primary domain and the trusted domain failed."
        ///
        /// We can't catch the exception because it is a COM Exception and is thrown on a thread / or Task. 
        /// This happens when you search for (eg. FindUserGroup) a group that doesn't exist on the local machine. 
        /// If the group you use exists in you're local SAM db then the exception isn't thrown.
        ///
        /// This is basically a known bug and MS are supposed to be getting around to fixing it, it may not be 
        /// that targeted for 4.6.X (x= ?) as support for 4.0 is now stopping to focus on 4.6.2. 
        ///
        ///  The only way to overcome this is to pick a group you know exists on the local machine before 
        ///  calling this or just something like "Everyone". That is why we return true from
        ///
        ///  return groupName.Equals("Everyone", StringComparison.InvariantCultureIgnoreCase) || principalContext.FindUserGroup(groupName) != null;
        ///
        ///  // Was noticed here: http://stackoverflow.com/questions/24072490/c-sharp-and-sid-of-a-local-machine-problems
        /// </remarks>
        internal bool GroupExists(string groupName)
        {
            bool exists = false;
            // Uses the same 'domain\group' parsing as UserExists, but only null or empty is
            // rejected up front; a whitespace-only name trims to an empty string, finds no
            // backslash and still returns false.
            if (!string.IsNullOrEmpty(groupName))
            {
                groupName = groupName.Trim();
                var i = groupName.IndexOf(@"\", StringComparison.Ordinal);
                if (i <= -1)
                {
                    return exists;
                }

                string domain = groupName.Substring(0, i).Trim();
                string group = groupName.Substring(i + 1, groupName.Length - i - 1);

                // The only way to overcome the bug noted in <remarks> section here...
                if (string.Equals(group, "Everyone", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }

                PrincipalContext principlaContext;
                // Selects the local machine store for '.' or this machine's name, otherwise the
                // named domain, as in UserExists.
                if (domain == "." || string.Equals(domain, SysEnvironment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    principlaContext = new PrincipalContext(ContextType.Machine);
                }
                else
                {
                    principlaContext = new PrincipalContext(ContextType.Domain, domain);
                }

                using (principlaContext)
                {
                    // Searches by SAM account name within the chosen context; exceptions from the
                    // context or the search propagate unwrapped.
                    using (GroupPrincipal up = GroupPrincipal.FindByIdentity(principlaContext, IdentityType.SamAccountName, group))
                    {
                        exists = up != null;
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// Method will return all known AD groups for a specific Domain
        /// </summary>
        /// <param name="prefixWithDomainName">boolean whether or not to include the NETBIOS domain name</param>
        /// <param name="useActiveDirectoryGlobalCatalog">bool whether to use the AD GlobalCatalog port 3268 -default is false for LDAP port 389</param>
        /// <param name="domainName">String DomainName -include TLD extension</param>
        /// <returns>List of group names as strings, empty list if none</returns>
        internal List<string> GetAllActiveDirectoryGroupNames(bool prefixWithDomainName, bool useActiveDirectoryGlobalCatalog, string domainName)
        {
            // Returns the sAMAccountName of each group in domainName or, when prefixWithDomainName
            // is set, the name ActiveDirectoryHelper.GetSamGroupName builds from its objectSid and
            // sAMAccountName. Entries whose name comes out empty are dropped; the rest are sorted,
            // and duplicates are kept.
            List<string> groupNames = new List<string>();
            // The client timeout comes from the global context reader and is handed to the
            // connection.
            int timeout = Global.GlobalContextReader.GetDirectorySearcherClientTimeout();

            // The connection and its searcher are both disposed when the method ends; a null
            // domainName throws here before any connection is made.
            using (ActiveDirectoryConnection connection = new ActiveDirectoryConnection(domainName.Trim(), null, null, useActiveDirectoryGlobalCatalog, timeout))
            {
                using (var searcher = connection.DirectorySearcherObject)
                {
                    // With no searcher, the list stays empty and is still sorted and returned.
                    if (searcher != null)
                    {
                        // The filter overrides any filter the connection set, and the two
                        // attributes read below are added to PropertiesToLoad.
                        searcher.Filter = @"(&(objectClass=group))";
                        searcher.PropertiesToLoad.AddRange(new[] { "objectSid", "sAMAccountName" });
                        using (var searchResult = searcher.FindAll())
                        foreach (SearchResult result in searchResult)
                        {
                            string groupName = string.Empty;
                            string samAccountName = string.Empty;

                            // A missing or empty attribute leaves the name empty rather than
                            // throwing, and such groups are skipped at the end of the loop.
                            if (result.Properties["sAMAccountName"] != null && result.Properties["sAMAccountName"].Count > 0)
                            {
                                samAccountName = result.Properties["sAMAccountName"][0].ToString();
                            }

                            if (prefixWithDomainName)
                            {
                                if (result.Properties["objectSid"] != null && result.Properties["objectSid"].Count > 0)
                                {
                                    // With prefixWithDomainName set, a group lacking objectSid
                                    // gets no name and is skipped even if it has a sAMAccountName.
                                    groupName = ActiveDirectoryHelper.GetSamGroupName((byte[])result.Properties["objectSid"][0], samAccountName);
                                }
                            }
                            else
                            {
                                groupName = samAccountName;
                            }

                            if (!string.IsNullOrEmpty(groupName))
                            {
                                groupNames.Add(groupName);
                            }
                        }
                    }

                    // List.Sort uses the default string comparer, which is culture-sensitive.
                    groupNames.Sort();
                }
            }

            return groupNames;
        }
    }
}
