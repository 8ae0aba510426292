/*
 * Builds DirectorySearcher objects either from an LDAP connection with credentials or from a
 * domain name with a global-catalog flag, each with a CancellationToken; DirectoryEntryObject is
 * settable.
 */
using System.DirectoryServices;
using System.Security;
using System.Threading;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IDirectorySearcherFactory
    {
        DirectoryEntry DirectoryEntryObject { get; set; }
        DirectorySearcher CreateDirectorySearcher(CancellationToken token, string ldapConnection, string userNameParam, SecureString passwordParam);
        DirectorySearcher CreateDirectorySearcher(CancellationToken token, string domainName, bool useGlobalCatalog);
    }
}
