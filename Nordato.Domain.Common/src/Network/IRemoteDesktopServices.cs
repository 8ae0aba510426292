/*
 * Returns the user names listed for a given server name.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Common.Network
{
    public interface IRemoteDesktopServices
    {
        IList<string> ListUsers(string serverName);
    }
}
