/*
 * Retrieves a user's groups by user name or email over a given connection, with a cancellation
 * token and any number of attributes to locate.
 */
using System.Collections.Generic;
using System.Threading;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IRecursiveGroupFinder
    {
        IEnumerable<Group> RetrieveUsersGroups(CancellationToken token, IActiveDirectoryConnection activeDirectoryConnection, string userName, string emailAddress, params string[] attributeToLocate);
    }
}
