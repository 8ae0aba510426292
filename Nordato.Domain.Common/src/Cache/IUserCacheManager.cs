/*
 * Contract for caching a user's directory groups; unlike the login-user cache, adding groups takes
 * no lifetime.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Domain.Common.Cache
{
    public interface IUserCacheManager
    {
        List<ActiveDirectoryGroup> GetCachedGroups(string username);
        void AddActiveDirectoryGroups(string username, List<ActiveDirectoryGroup> groups);
    }
}
