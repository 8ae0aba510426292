/*
 * Supplies fallback values for every system setting. Most are fixed constants; the domain comes
 * from the account the process runs under, and the group attributes are copied from a shared
 * default list.
 */
namespace Nordato.Domain.Common.Global
{
    using System;
    using System.Collections.Generic;

    using Nordato.Domain.Common.Network.ActiveDirectory;

    public class DefaultConfigReader : ISystemConfigSource
    {
        public int ReadLoggedInUserCacheRefreshInterval()
        {
            return 240;
        }

        public bool ReadGlobalCatalogSetting()
        {
            return true;
        }

        public int ReadActiveDirectoryTimeToDie()
        {
            // 60 * 24 * 7 = 10080, which together with the one-week note puts this value in
            // minutes.
            return 60 * 24 * 7; // 1 week
        }

        public int ReadSyncInterval()
        {
            return 15;
        }

        public int ReadPersistenceCacheInterval()
        {
            return 15;
        }

        public int ReadActiveDirectoryTimeToIdle()
        {
            // 60 * 24 * 3 = 4320 minutes, less than half of the 10080 used for time-to-die above.
            return 60 * 24 * 3; // 3 days
        }

        public RecipientCacheRefreshWindow ReadRecipientCacheRefreshInterval()
        {
            // DefaultValue builds a new window on each read, so a caller that changes the returned
            // object does not alter later defaults.
            return RecipientCacheRefreshWindow.DefaultValue;
        }

        public int ReadRecipientCacheMaximumSizeMegabytes()
        {
            return 10;
        }

        public int ReadHealthCheckInterval()
        {
            return 20;
        }

        public string ReadActiveDirectoryDomain()
        {
            // Environment.UserDomainName is the domain of the account the current process runs as,
            // so this default depends on how the code is hosted.
            return Environment.UserDomainName;
        }

        public List<string> ReadReferencedGroupAttributes()
        {
            // A fresh list is filled from the shared defaults so that callers that add or remove
            // attributes leave the shared collection unchanged.
            var returnValue = new List<string>();
            returnValue.AddRange(ActiveDirectoryHelper.DefaultGroupAttributes);
            return returnValue;
        }

        public List<string> ReadReferencedUserAttributes()
        {
            return new List<string>();
        }

        public int ReadActiveDirectoryClientTimeout()
        {
            return 30; // Seconds
        }

        public int ReadDirectorySearcherClientTimeout()
        {
            return 10; // Seconds
        }
    }
}
