/*
 * Hands out directory connections: one built from catalog flag, domain and two timeouts in
 * seconds, or one for an alternate directory with a SecureString password. Cached forms of both
 * exist, the alternate kind keyed by LDAP string or domain name.
 */
using System;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IActiveDirectoryConnectionFactory
    {
        IActiveDirectoryConnection GetConnection(bool globalCatalog, string domain, int activeDirectoryTimeoutSec, int directorySearchTimeoutSec);
        IActiveDirectoryConnection GetCachedActiveDirectoryConnection();
        IActiveDirectoryConnection GetAlternateConnection(string ldapStringOrDomainName, String userNameParam, System.Security.SecureString passwordParam);
        IActiveDirectoryConnection GetCachedAlternateActiveDirectoryConnection(string ldapStringOrDomainName);
    }
}
