/*
 * Service contract for directory lookups. It covers recipient and login-user attributes,
 * login-user groups, user and group existence checks, group listing, online checks, filtering
 * groups by an attribute query, and membership tests. Several operations come as pairs: one
 * against the default directory, one taking an LDAP query plus a user name and SecureString
 * password.
 */
using static System.String;
using Nordato.Domain.Types.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.Security;


namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IActiveDirectoryService
    {
        /// <summary>
        /// Alternate-directory form of the next overload, with credentials passed as a
        /// SecureString.
        /// </summary>
        string GetAttributeForRecipient(string accountOrEmailAddress, string userName, string attributeName, bool isPrimaryLookUp, string ldapQuery, string userNameParam, SecureString passwordParam);
        string GetAttributeForRecipient(string accountOrEmailAddress, string userName, string attributeName, bool isPrimaryLookUp, string ldapQuery);
        string GetAttributeForLoginUser(string accountOrEmailAddress, string attributeName);
        /// <summary>
        /// Of the three group overloads, only this one takes the overrideCache flag; the cached
        /// variant and the one-argument form take only the account or address.
        /// </summary>
        IList<ActiveDirectoryGroup> GetGroupsForLoggedInUser(string accountOrEmailAddress, bool overrideCache);
        IList<ActiveDirectoryGroup> GetCachedGroupsForLoggedInUser(string accountOrEmailAddress);
        IList<ActiveDirectoryGroup> GetGroupsForLoggedInUser(string accountOrEmailAddress);
        string GetClientUserName();
        bool GetWhetherCurrentUserContextIsValid();
        bool UserNameExists(string userName);
        bool GroupNameExists(string groupName);
        /// <summary>
        /// prefixWithDomainName chooses the returned name form; global catalog use defaults to
        /// false.
        /// </summary>
        List<string> GetAllGroups(bool prefixWithDomainName, bool useActiveDirectoryGlobalCatalog = false);
        bool IsActiveDirectoryOnLine();
        bool IsAlternateActiveDirectoryOnLine(string ldapQuery, String userNameParam, System.Security.SecureString passwordParam);
        IEnumerable<ActiveDirectoryGroup> GetGroupsBySearchTerm(IEnumerable<ActiveDirectoryGroup> groups, string attributeQuery);
        bool IsUserInGroup(string emailAddress, string userName, string searchGroup);
        bool IsUserInGroup(string emailAddress, string userName, string searchGroup, string ldapQuery, String userNameParam, System.Security.SecureString passwordParam);
        Dictionary<string, string> GetAttributesForLoggedInUser(string accountOrEmailAddress);
    }
}
