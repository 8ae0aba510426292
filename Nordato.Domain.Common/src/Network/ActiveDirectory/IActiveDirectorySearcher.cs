/*
 * Runs user searches over a supplied DirectorySearcher by user name or email, for one attribute or
 * several, and loads attributes to locate into a searcher.
 */
using System;
using System.DirectoryServices;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IActiveDirectorySearcher
    {
        SearchResult UserSearchResult(DirectorySearcher samSearcher, bool isObjectCategoryObjectPresent, String userName, String emailAddress, String attribute);
        SearchResult UserSearchResult(DirectorySearcher samSearcher, string userName, string emailAddress, string[] attributeToLocate);
        void LoadUniqueProperties(DirectorySearcher samSearcher, String[] attributeToLocate);
    }
}
