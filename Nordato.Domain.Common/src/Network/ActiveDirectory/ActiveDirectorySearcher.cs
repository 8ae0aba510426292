using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    /// <summary>
    /// The active directory searcher class
    /// </summary>
    public class ActiveDirectorySearcher : IActiveDirectorySearcher
    {
        #region Fields

        /// <summary>
        /// The sync
        /// </summary>
        private static readonly object Sync = new object();
        private readonly ActiveDirectoryEncoding activeDirectoryEncoding = new ActiveDirectoryEncoding();

        #endregion

        #region Public Methods

        /// <summary>
        /// Searches the result.
        /// </summary>
        /// <param name="samSearcher"> Search By SAMName</param>
        /// <param name="isObjectCategoryObjectPresent">Whether the objectCategory attribute is used in the filter.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="attribute">The attribute.</param>
        /// <returns></returns>
        public SearchResult UserSearchResult(DirectorySearcher samSearcher, bool isObjectCategoryObjectPresent, string userName, string emailAddress, string attribute)
        {
            SearchResult result;
            // The searcher's Filter and PropertiesToLoad are shared mutable state. One static lock
            // covers every instance, so calls are serialized even when they use different
            // searchers.
            lock (Sync)
            {
                samSearcher.Filter = GetSearchFilter(isObjectCategoryObjectPresent, userName, emailAddress);
                // Attributes loaded by the previous query are cleared, so each result carries only
                // the attributes asked for now.
                samSearcher.PropertiesToLoad.Clear();
                LoadUniqueProperties(samSearcher, new string[] { attribute });
                result = samSearcher.FindOne();
            }

            return result;
        }

        /// <summary>
        /// Searches the result.
        /// </summary>
        /// <param name="samSearcher">Search By SAMName</param>
        /// <param name="userName">The user name.</param>
        /// <param name="emailAddress">The email address.</param>
        /// <param name="attributeToLocate">The attributes to locate.</param>
        /// <returns>Search Result</returns>
        public SearchResult UserSearchResult(DirectorySearcher samSearcher, string userName, string emailAddress, string[] attributeToLocate)
        {
            SearchResult searchResult;
            lock (Sync)
            {
                // When an e-mail address is given, it is used in preference to the user name,
                // which is the reverse of the other overload.
                samSearcher.Filter = !string.IsNullOrEmpty(emailAddress) ? "(&(objectCategory=person)(mail=" + EscapeFilterValue(emailAddress) + "))" : "(&(objectCategory=person)(sAMAccountName=" + EscapeFilterValue(userName) + "))";
                samSearcher.PropertiesToLoad.Clear();
                LoadUniqueProperties(samSearcher, attributeToLocate);
                searchResult = samSearcher.FindOne();
            }
            return searchResult;
        }

        /// <summary>
        /// Searches the result.
        /// </summary>
        /// <param name="samSearcher">The sam searcher.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="attributeToLocate">The attributes to locate.</param>
        /// <returns></returns>
        public SearchResult GroupSearchResult(DirectorySearcher samSearcher, string groupName, string[] attributeToLocate)
        {
            SearchResult searchResult;
            lock (Sync)
            {
                // Group names go through common-name escaping, not EscapeFilterValue.
                samSearcher.Filter = "(&(objectCategory=Group)(cn=" + activeDirectoryEncoding.EscapeLdapCommonName(groupName) + "))";
                samSearcher.PropertiesToLoad.Clear();
                LoadUniqueProperties(samSearcher, attributeToLocate);
                searchResult = samSearcher.FindOne();
            }
            return searchResult;
        }

        /// <summary>
        /// Searches the result.
        /// </summary>
        /// <param name="samSearcher">The sam searcher.</param>
        /// <param name="escapedGroupSid">The escaped group sid.</param>
        /// <param name="attribute">The attribute.</param>
        /// <returns></returns>
        public SearchResult PrimaryGroupSearchResult(DirectorySearcher samSearcher, string escapedGroupSid, string attribute)
        {
            SearchResult searchResult;
            lock (Sync)
            {
                // The caller must pass the SID already escaped for a filter, because no escaping
                // is done here.
                samSearcher.Filter = "(&(objectCategory=Group)(objectSID=" + escapedGroupSid + "))";
                samSearcher.PropertiesToLoad.Clear();
                LoadUniqueProperties(samSearcher, new string[] { attribute });
                searchResult = samSearcher.FindOne();
            }
            return searchResult;
        }

        /// <summary>
        /// Loads the unique properties.
        /// </summary>
        /// <param name="samSearcher">The sam searcher.</param>
        /// <param name="attributeToLocate">The attribute to locate.</param>
        public void LoadUniqueProperties(DirectorySearcher samSearcher, string[] attributeToLocate)
        {
            var propertyNames = new List<string>();

            if (attributeToLocate != null)
            {
                foreach (string attributeName in attributeToLocate)
                {
                    // Skips names that are already on the searcher or that repeat within the
                    // input. Duplicates in the input are added only once.
                    if (!samSearcher.PropertiesToLoad.Contains(attributeName) && !propertyNames.Contains(attributeName))
                    {
                        propertyNames.Add(attributeName);
                    }
                }
            }

            if (propertyNames.Count > 0)
            {
                // The null-conditional comes too late to help, because Contains above already
                // dereferences samSearcher.
                samSearcher?.PropertiesToLoad.AddRange(propertyNames.ToArray());
            }
        }

        /// <summary>
        /// /// Get LDAP search filter for accessing user atttribues only
        /// </summary>
        /// <param name="isObjectCategoryObjectPresent"></param>
        /// <param name="userName"></param>
        /// <param name="emailAddress"></param>
        /// <returns></returns>
        private string GetSearchFilter(bool isObjectCategoryObjectPresent, string userName, string emailAddress)
        {
            // When objectCategory is not used, the user name is matched against cn instead of
            // sAMAccountName.
            if (isObjectCategoryObjectPresent)
            {
                if (!string.IsNullOrEmpty(userName))
                {
                    return "(&(objectCategory=person)(sAMAccountName=" + EscapeFilterValue(userName) + "))";
                }
                else
                {
                    return "(&(objectCategory=person)(mail=" + EscapeFilterValue(emailAddress) + "))";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(userName))
                {
                    return "(&(objectClass=person)(cn=" + EscapeFilterValue(userName) + "))";
                }
                else
                {
                    return "(&(objectClass=person)(mail=" + EscapeFilterValue(emailAddress) + "))";
                }
            }
        }

        /// <summary>
        /// Escapes a value for use inside an LDAP search filter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeFilterValue(string value)
        {
            // Null or empty is returned unchanged, so a null name produces the filter text
            // "(sAMAccountName=)".
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Each of these characters becomes a backslash followed by two hex digits. For
            // example, "a*b" becomes "a\2ab", so a wildcard cannot widen the match.
            var builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        builder.Append("\\5c");
                        break;
                    case '*':
                        builder.Append("\\2a");
                        break;
                    case '(':
                        builder.Append("\\28");
                        break;
                    case ')':
                        builder.Append("\\29");
                        break;
                    case '\0':
                        builder.Append("\\00");
                        break;
                    default:
                        builder.Append(c);
                        break;
                }
            }

            return builder.ToString();
        }

        #endregion
    }
}
