/*
 * Source of system settings, each read through its own method. They cover refresh, sync,
 * persistence and health-check intervals, and directory time-to-die, idle time and timeouts. They
 * also cover the global catalog and domain, the recipient cache refresh window and maximum size in
 * megabytes, and the referenced group and user attribute names.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Common.Global
{
    public interface ISystemConfigSource
    {
        int ReadLoggedInUserCacheRefreshInterval();
        bool ReadGlobalCatalogSetting();
        int ReadActiveDirectoryTimeToDie();
        int ReadSyncInterval();
        int ReadPersistenceCacheInterval();
        int ReadActiveDirectoryTimeToIdle();
        RecipientCacheRefreshWindow ReadRecipientCacheRefreshInterval();
        int ReadRecipientCacheMaximumSizeMegabytes();
        string ReadActiveDirectoryDomain();
        List<string> ReadReferencedGroupAttributes();
        List<string> ReadReferencedUserAttributes();
        int ReadHealthCheckInterval();
        int ReadActiveDirectoryClientTimeout();
        int ReadDirectorySearcherClientTimeout();
    }
}
