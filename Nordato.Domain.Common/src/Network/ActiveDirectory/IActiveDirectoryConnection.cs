/*
 * Wraps a directory searcher and entry together with global-catalog, object-category and LDAP base
 * query settings, plus an availability check; it is disposable, so callers should dispose it.
 */
using System;
using System.DirectoryServices;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IActiveDirectoryConnection : IDisposable
    {
        DirectorySearcher DirectorySearcherObject { get; set; }
        DirectoryEntry DirectoryEntryObject { get; set; }
        bool UseGlobalCatalog { get; set; }
        bool IsObjectCategoryObjectPresent { get; set; }
        string LdapBaseQueryString { get; set; }
        bool IsActiveDirectoryAvailable();
    }
}
