/*
 * Lower-level directory operations, each run against an IActiveDirectoryConnection the caller
 * passes in. They read one user attribute, check whether the directory is online, test group
 * membership, and list an account's groups using attributes to locate and a timeout in seconds.
 */
using Nordato.Domain.Types.ActiveDirectory;
using System.Collections.Generic;

namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public interface IActiveDirectoryWorker
    {
        string GetUserAttribute(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string attributeName);
        bool IsActiveDirectoryOnLine(IActiveDirectoryConnection activeDirectoryConnection);
        bool IsUserMemberOfGroup(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string groupName);
        List<ActiveDirectoryGroup> GetGroupsFromAccountOrUserName(IActiveDirectoryConnection activeDirectoryConnection, string accountOrEmailAddress, string[] attributeToLocate, int activeDirectoryTimeoutSec);
    }
}
