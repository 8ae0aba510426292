using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using System.Threading;
using System.Security.Principal;
using log4net;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// Resolves a user's groups through directory searches, walking memberOf links upward from the
    /// primary group and each direct group.
    /// </summary>
    public class RecursiveGroupFinder : IRecursiveGroupFinder
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RecursiveGroupFinder));

        private readonly ActiveDirectoryEncoding _activeDirectoryEncoding = new ActiveDirectoryEncoding();

        /// <summary>
        /// This method will retrieve the group membership of a user using the Windows Principal API.
        /// ** It first searches SAM for a local user AND then tries AD.
        /// ** This method only checks to see if the account is a member of the group and DOES NOT process nested group memberships.
        /// </summary>
        /// <param name="activeDirectoryConnection">Active Directory Connection object.</param>
        /// <param name="groupName">AD group.</param>
        /// <param name="userName">AD user name.</param>
        /// <returns>group membership.</returns>
        private static bool IsUserMemberOfGroupDeterminedUsingWindowsPrincipal(IActiveDirectoryConnection activeDirectoryConnection, string userName, string groupName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }

            if (!userName.Contains("\\"))
            {
                // A bare name is qualified with the connection's LdapBaseQueryString before the
                // Windows identity lookup.
                userName = activeDirectoryConnection.LdapBaseQueryString + "\\" + userName;
            }

            return WindowsPrincipalHelper.IsUserMemberOfGroup(WindowsPrincipalHelper.GetWindowsIdentity(userName), groupName);
        }

        /// <summary>
        /// This is the core method to walking Active Directory.
        /// ** This is WAY FASTER then using the native Windows API 
        /// ** This searches a group accross multiple domains!!!
        /// ** This is Recursive, it keeps checking the members of all the groups
        /// ** This does NOT search SAM for local accounts, it only searches AD
        ///
        /// Some code below was noted from here: https://social.msdn.microsoft.com/Forums/en-US/aaec87d5-7935-4c03-ab82-8b5c9ad0be4f/using-token-groups-for-enumerating-groups-at-client-side-programmatically?forum=adplatlocdir
        /// </summary>
        /// <param name="activeDirectoryConnection">Active Directory Connection object.</param>
        /// <param name="userName">AD user name.</param>
        /// <param name="emailAddress">AD email.</param>
        /// <param name="groupName">AD group.</param>
        /// <returns>group membership.</returns>
        public bool IsUserMemberOfGroup(IActiveDirectoryConnection activeDirectoryConnection, string userName, string emailAddress, string groupName)
        {
            if (activeDirectoryConnection == null)
            {
                throw new ActiveDirectoryConnectionException("Active Directory connection object is null.");
            }

            try
            {
                if (IsUserMemberOfGroupDeterminedUsingWindowsPrincipal(activeDirectoryConnection, userName, groupName))
                {
                    return true;
                }

                DirectorySearcher searcher = activeDirectoryConnection.DirectorySearcherObject;

                if (searcher == null)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Directory searcher is null.");
                    }
                    return false;
                }

                ActiveDirectorySearcher activeDirectorySearcher = new ActiveDirectorySearcher();
                SearchResult userResult = activeDirectorySearcher.UserSearchResult(searcher, userName, emailAddress, ActiveDirectoryHelper.DefaultGroupAttributes);

                if (userResult == null)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Could not find the user in the search query.");
                    }

                    return false;
                }

                if (Logger.IsDebugEnabled)
                {
                    // This "may" have issues with a search box type of query on searcher.Filter can be modified so that it doesn't start with (&(objectclass=user)(samaccountname=...
                    Logger.Debug("Found user in the search query: " + activeDirectoryConnection.LdapBaseQueryString);
                }

                //Get a list of "memberOf" common names
                List<string> groupMemberOfCollecction = new List<string>();

                //We must start with the "Primary Group" that the user belongs to since this is the "main" group a user is added to, the "memberOf" property doesn't get this
                string primaryGroupCommonName = GetPrimaryGroupCommonName(userResult, searcher);

                if (!string.IsNullOrEmpty(primaryGroupCommonName))
                {
                    groupMemberOfCollecction.Add(primaryGroupCommonName);
                }

                //now add all other direct memberOf group names
                if (userResult.Properties.Contains("memberOf"))
                {
                    groupMemberOfCollecction.AddRange(from object directGroupItem in userResult.Properties["memberOf"]
                        let directCommonName = ActiveDirectoryHelper.ParseForCommonName(directGroupItem.ToString())
                        select _activeDirectoryEncoding.UnEscapeLdapCommonName(directCommonName));
                }

                //we need a dictionary of groups processed to prevent a StackOverflowException if some Active Directory boob set up some sort of circular nesting group configuration 
                //i.e. Parent.Great-granparent.granparent.parent or
                //Parent.granparent.Great-granparent.granparent.parent or something like that who the hell knows...
                Dictionary<string, int> processedGroups = new Dictionary<string, int>();
                foreach (string searchGroup in groupMemberOfCollecction)
                {
                    if (FindGroupRecursive(searcher, searchGroup, groupName, processedGroups))
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("Group name: " + groupName + " found using AD search");
                        }

                        return true;
                    }
                }

                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Group name: " + groupName + " NOT found using AD search");
                }

                return false;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("IsUserMemberOfGroup=> Exception caught at {0}", ex));
                throw;
            }
        }

        /// <summary>
        /// Method that returns a user search result from Active Directory
        /// </summary>
        /// <param name="token">Cancellation Token</param>
        /// <param name="activeDirectoryConnection">Active Directory connection</param>
        /// <param name="userName">Users SAM account name</param>
        /// <param name="emailAddress">Users email address</param>
        /// <param name="attributeToLocate">Directory attribues to search for</param>
        /// <returns>List of AD groups for a user</returns>
        /// <exception cref="ActiveDirectoryConnectionException"></exception>
        public IEnumerable<Group> RetrieveUsersGroups(CancellationToken token, IActiveDirectoryConnection activeDirectoryConnection, string userName, string emailAddress, params string[] attributeToLocate)
        {
            //Get all nested groups for a user! (This seems to be the AD way)
            if (activeDirectoryConnection == null)
            {
                throw new ActiveDirectoryConnectionException("Active Directory connection object is null.");
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();

            List<Group> collection = new List<Group>();

            // A null array falls back to the default group attributes. Because the parameter is
            // params, a call with no attributes passes an empty array, not null.
            var attributeArray = attributeToLocate ?? ActiveDirectoryHelper.DefaultGroupAttributes;
            try
            {
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }

                DirectorySearcher searcher = activeDirectoryConnection.DirectorySearcherObject;

                if (searcher != null)
                {
                    ActiveDirectorySearcher activeDirectorySearcher = new ActiveDirectorySearcher();
                    SearchResult result = activeDirectorySearcher.UserSearchResult(searcher, userName, emailAddress, attributeArray);

                    if (result != null)
                    {
                        //We must start with the "Primary Group" that the user belongs to since this is the "main" group a user is added to, the "memberOf" property doesn't get this
                        List<string> groupList = GetPrimaryGroupGroupList(token, attributeArray, result, searcher, collection);

                        if (result.Properties.Contains("memberOf"))
                        {
                            foreach (object item in result.Properties["memberOf"])
                            {
                                string commonName = _activeDirectoryEncoding.UnEscapeLdapCommonName(ActiveDirectoryHelper.ParseForCommonName(item.ToString()));
                                GetMemberOfGroupsRecursive(token, searcher, groupList, commonName, collection, attributeArray);
                            }
                        }
                    }
                    else
                    {
                        Logger.Info("RetrieveUsersGroups => Could not find the user in the search query.");
                    }
                }
                else if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Directory searcher is null.");
                }
                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException stopped)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug(string.Format("RetrieveUsersGroups=> Exception caught at {0}", stopped));
                }
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("RetrieveUsersGroups=> Exception caught at {0}", ex));
                throw;
            }
            sw.Stop();
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("RetrieveUsersGroups total process time: {0}.", sw.ElapsedMilliseconds));

            return collection;
        }

        /// <summary>
        /// Seeds the visited list by walking from the primary group. The list is returned even when
        /// the user has no primary group.
        /// </summary>
        private List<string> GetPrimaryGroupGroupList(CancellationToken token, string[] attributeToLocate, SearchResult result, DirectorySearcher directorySearcher, ICollection<Group> collection)
        {
            token.ThrowIfCancellationRequested();
            List<string> groupList = new List<string>();
            string primaryGroupCommonName = GetPrimaryGroupCommonName(result, directorySearcher);
            if (!string.IsNullOrEmpty(primaryGroupCommonName))
            {
                GetMemberOfGroupsRecursive(token, directorySearcher, groupList, primaryGroupCommonName, collection, attributeToLocate);
            }
            return groupList;
        }


        /// <summary>
        /// This method gets the "Primary Group" common name of a user
        /// ex. CN=Domain Users;CN=Users
        /// </summary>
        /// <param name="result">AD Result</param>
        /// <param name="directorySearcher">AD Object</param>
        /// <returns>common name</returns>
        /// <remarks>
        /// We must start with the "Primary Group" that the user belongs to since this is the "main" group a user is added to, the "memberOf" property doesn't show this main group
        /// "Primary Group is a special concept in ADDS, and not exposed via LDAP. Hence there is no way to query with an LDAP filter which will return it. 
        /// Which is why we use PrimaryGroupSearchResult(...) below
        /// </remarks>
        private string GetPrimaryGroupCommonName(SearchResult result, DirectorySearcher directorySearcher)
        {
            int primaryGroupToken;

            // Without a parseable primaryGroupID the user is treated as having no primary group,
            // and an empty string is returned.
            if (int.TryParse(ActiveDirectoryGroupDetail.GetProperty(result, "primaryGroupID"), out primaryGroupToken))
            {
                byte[] objectSid = ActiveDirectoryGroupDetail.GetObjectSid(result, "objectSid");
                string primaryGroupName = GetPrimaryGroupName(objectSid, primaryGroupToken, directorySearcher);

                return _activeDirectoryEncoding.UnEscapeLdapCommonName(ActiveDirectoryHelper.ParseForCommonName(primaryGroupName));
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("There was a problem getting the Primary Group Id.");
            }
            return string.Empty;
        }

        /// <summary>
        /// This does lookup for the "Primary Group" which is a special concept in Active Directory. the Primary Group is the main group the user belongs to
        ///
        /// Taken from here: http://msdn.microsoft.com/en-us/library/system.directoryservices.searchresult.getdirectoryentry.aspx
        /// </summary>
        /// <param name="objectSid">User's Object SID(http://msdn.microsoft.com/en-us/library/aa379599.aspx).</param>
        /// <param name="primaryGroupId">Primary Group Id.</param>
        /// <param name="directorySearcher">Active directory searcher object.</param>
        /// <returns>primary group name.</returns>
        private string GetPrimaryGroupName(byte[] objectSid, int primaryGroupId, DirectorySearcher directorySearcher)
        {
            string primaryGroupName = string.Empty;
            var activeDirectorySearcher = new ActiveDirectorySearcher();
            try
            {
                var sb = new StringBuilder();

                // The primary group's SID is the user's SID with its last 4 bytes, the RID,
                // replaced by the primary group id. The bytes are written as \xx escapes for an
                // LDAP binary match.
                for (uint i = 0; i < objectSid.Length - 4; i++)
                {
                    sb.AppendFormat(@"\{0:x2}", objectSid[i]);
                }

                for (uint i = 0; i < 4; i++)
                {
                    // The RID is written little-endian. For example, 513 (0x201) gives
                    // \01\02\00\00.
                    sb.AppendFormat(@"\{0:x2}", primaryGroupId & 0xff);
                    primaryGroupId >>= 8;
                }

                if (sb.Length > 0)
                {
                    var domainResult = activeDirectorySearcher.PrimaryGroupSearchResult(directorySearcher, sb.ToString(), "distinguishedName");
                    // No match, or a missing distinguishedName, throws here; the error is logged
                    // and rethrown to the caller.
                    primaryGroupName = domainResult.Properties["distinguishedName"][0].ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("GetPrimaryGroupName => Exception caught at {0}", ex));
                throw;
            }
            return primaryGroupName;
        }

        /// <summary>
        /// Core recursize method that walks a directory searcher object (AD) and gets all group names and their attributes.
        /// recursively looks at all groups in a chain.
        /// </summary>
        /// <param name="token">Cancellation token.</param>
        /// <param name="groupName"> The name of the group to search.</param>
        /// <param name="currentList"> The list of already searched groups.</param>
        /// <param name="collection"></param>
        /// <param name="attributeToLocate">AD attributes.</param>
        /// <param name="directorySearcher">Directory Searcher.</param>
        private void GetMemberOfGroupsRecursive(CancellationToken token, DirectorySearcher directorySearcher, ICollection<string> currentList, string groupName, ICollection<Group> collection, params string[] attributeToLocate)
        {
            token.ThrowIfCancellationRequested();

            //if the current list of groups does not contain the specified group to search, exit recursion
            if (!currentList.Contains(groupName))
            {
                currentList.Add(groupName);
                var activeDirectorySearcher = new ActiveDirectorySearcher();
                SearchResult groupResult = activeDirectorySearcher.GroupSearchResult(directorySearcher, groupName, attributeToLocate);
                if (groupResult != null)
                {
                    var groupDetail = new ActiveDirectoryGroupDetail(groupResult);

                    var adGroup = new Group(groupDetail.SamAccountName, null);

                    //add every attribute to the return group item
                    if (attributeToLocate != null)
                    {
                        foreach (var attribute in attributeToLocate)
                        {
                            // Empty and repeated attribute names are skipped, and an attribute
                            // missing on the group is stored as an empty string.
                            if (!string.IsNullOrEmpty(attribute) && !adGroup.Attributes.ContainsKey(attribute))
                            {
                                string attributeValue = string.Empty;
                                if (groupResult.Properties.Contains(attribute))
                                {
                                    attributeValue = ResultItem.GetMultiValueAttributeString(groupResult.Properties[attribute]);
                                }
                                adGroup.Attributes.Add(attribute, attributeValue);
                            }
                        }
                    }
                    string samGroupName = ActiveDirectoryHelper.GetSamGroupName(groupDetail.ObjectSid, groupDetail.SamAccountName);

                    if (adGroup.Attributes.ContainsKey("samGroupName"))
                    {
                        // "samGroupName" always holds the computed name, overwriting a directory
                        // attribute of the same name if one was requested.
                        adGroup.Attributes["samGroupName"] = samGroupName;
                    }
                    else
                    {
                        adGroup.Attributes.Add("samGroupName", samGroupName);
                    }

                    collection.Add(adGroup);

                    // Read without a Contains check; for a group with no memberOf the indexer
                    // gives an empty collection, so the loop simply does nothing.
                    foreach (object item in groupResult.Properties["memberOf"])
                    {
                        string commonName = _activeDirectoryEncoding.UnEscapeLdapCommonName(ActiveDirectoryHelper.ParseForCommonName(item.ToString()));
                        GetMemberOfGroupsRecursive(token, directorySearcher, currentList, commonName, collection, attributeToLocate);
                    }
                }
                else if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Could not get group search result for " + groupName + ".");
                }
            }
        }

        /// <summary>
        /// Recursively searches GROUP membership to look for a specific group
        /// </summary>
        /// <param name="searcherObject">Directory Searcher.</param>
        /// <param name="groupName">group in the AD store.</param>
        /// <param name="processedGroups">Dictionary of processed groups so far.</param>
        /// <param name="searchGroupName">Windows group name.</param>
        /// <returns></returns>
        private bool FindGroupRecursive(DirectorySearcher searcherObject, string groupName, string searchGroupName, IDictionary<string, int> processedGroups)
        {
            //Avoid group name we've already processed
            if (!processedGroups.ContainsKey(groupName))
            {
                // The group is marked before searching, so repeated or cyclic names return false
                // instead of recursing again.
                processedGroups[groupName] = 1;
                var activeDirectorySearcher = new ActiveDirectorySearcher();
                SearchResult groupResult = activeDirectorySearcher.GroupSearchResult(searcherObject, groupName, ActiveDirectoryHelper.DefaultGroupAttributes);
                if (groupResult != null)
                {
                    string samGroupName = ActiveDirectoryHelper.GetSamGroupName(ActiveDirectoryGroupDetail.GetObjectSid(groupResult, "objectSid"), groupName);

                    // A group whose SID cannot be mapped is not compared, but its parent groups
                    // are still searched.
                    if (string.IsNullOrEmpty(samGroupName))
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("There was a problem to map SID to an account for this group. Cannot compare this group.");
                        }
                    }
                    else
                    {
                        //We found the group we were looking for
                        if (string.Equals(samGroupName, searchGroupName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (Logger.IsDebugEnabled)
                            {
                                Logger.Debug("Found group " + searchGroupName + ".");
                            }
                            return true;
                        }
                    }

                    //search the next "nested" group if there is at least 1 more nested group
                    if (groupResult.Properties.Contains("memberOf"))
                    {
                        foreach (object item in groupResult.Properties["memberOf"])
                        {
                            string commonName = _activeDirectoryEncoding.UnEscapeLdapCommonName(ActiveDirectoryHelper.ParseForCommonName(item.ToString()));
                            if (FindGroupRecursive(searcherObject, commonName, searchGroupName, processedGroups))
                            {
                                //Bubble up the found result (to exit recursion)
                                return true;
                            }
                        }
                    }
                }
                else if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Could not get group search result for " + groupName + ".");
                }
            }
            return false;
        }
    }
}
