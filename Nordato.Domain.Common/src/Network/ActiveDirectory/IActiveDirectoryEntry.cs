/*
 * Connects to a DirectoryEntry from an LDAP connection string, a user name and a SecureString
 * password.
 */
using System.DirectoryServices;
using System.Security;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IActiveDirectoryEntry
    {
        DirectoryEntry ConnectToDirectoryEntry(string ldapConnection, string userNameParam, SecureString passwordParam);
    }
}
