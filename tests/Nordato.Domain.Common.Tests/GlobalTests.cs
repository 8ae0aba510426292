using System;
using System.Linq;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Types.Api.ProductFeatures;
using Xunit;

namespace Nordato.Domain.Common.Tests
{
    /// <summary>
    /// These tests change process-wide settings and the cache file, so the collection never runs in
    /// parallel.
    /// </summary>
    [CollectionDefinition("Global settings", DisableParallelization = true)]
    public class GlobalSettingsCollection
    {
    }

    [Collection("Global settings")]
    public class GlobalConfigurationTests
    {
        [Fact]
        public void WithoutTheServiceTheDefaultsAreUsedAndKept()
        {
            // No client data service is registered here, so the reader falls back to the defaults.
            GlobalContextReader.ResetGlobalSettings();

            // Defaults: sync 15, time to die 10080 minutes (60*24*7, a week), health check 20,
            // global catalog on, domain from the environment.
            Assert.Equal(15, GlobalContextReader.GetSyncInterval(true));
            Assert.Equal(60 * 24 * 7, GlobalContextReader.GetActiveDirectoryTimeToDie());
            Assert.Equal(20, GlobalContextReader.GetHealthCheckInterval());
            Assert.True(GlobalContextReader.GetActiveDirectoryGlobalCatalog());
            Assert.Equal(Environment.UserDomainName, GlobalContextReader.GetActiveDirectoryDomain());
            // Reading the defaults marks the values as set, so later reads come from the instance.
            Assert.True(GlobalContext.Instance.TimeToDieQueriesQueriesHasBeenSet);
            Assert.Same(GlobalContext.Instance, GlobalContext.Instance);

            // A value set on the instance is used until ResetGlobalSettings restores the default.
            GlobalContext.Instance.ActiveDirectoryTimeToDie = 5;
            Assert.Equal(5, GlobalContextReader.GetActiveDirectoryTimeToDie());
            GlobalContextReader.ResetGlobalSettings();
            Assert.Equal(60 * 24 * 7, GlobalContextReader.GetActiveDirectoryTimeToDie());
        }

        [Fact]
        public void SystemConfigurationWinsWhereSetAndDefaultsFillTheRest()
        {
            var configuration = new SystemConfiguration
            {
                ActiveDirectorySettingsFeature = new ActiveDirectorySettingsFeature
                {
                    CacheTimeToDie = 30,
                    CacheTimeToIdle = 0,
                    UseActiveDirectoryGlobalCatalog = false,
                    UseActiveDirectoryDomain = " corp.example ",
                    DisplayActiveDirectoryGroupAttributes = "description; ;mail",
                    RecipientCacheRefreshWindowLengthMinutes = 90,
                    RecipientCacheRefreshWindowStartTime = new DateTime(2020, 1, 1, 2, 0, 0)
                },
                SyncIntervalSettingsFeature = new SyncIntervalSettingsFeature { UseSyncInterval = 7 }
            };
            var reader = new SystemConfigReader(new DefaultConfigReader(), configuration);

            Assert.Equal(30, reader.ReadActiveDirectoryTimeToDie());
            // A TimeToIdle of 0 counts as unset and gives the default 4320 minutes (60*24*3). The
            // set TimeToDie of 30 wins.
            Assert.Equal(60 * 24 * 3, reader.ReadActiveDirectoryTimeToIdle());
            Assert.False(reader.ReadGlobalCatalogSetting());
            Assert.Equal("corp.example", reader.ReadActiveDirectoryDomain());
            Assert.Equal(7, reader.ReadSyncInterval());
            Assert.Equal(20, reader.ReadHealthCheckInterval());
            // Attributes are split on ";" and trimmed, and blank entries are dropped. The fixed
            // sAMAccountName, objectSid, memberOf and primaryGroupID always follow.
            Assert.Equal(new[] { "description", "mail", "sAMAccountName", "objectSid", "memberOf", "primaryGroupID" }, reader.ReadReferencedGroupAttributes());
            Assert.Equal(90, reader.ReadRecipientCacheRefreshInterval().IntervalWindowLengthInMinutes);

            // An empty configuration falls back to the defaults everywhere; a null one throws.
            var empty = new SystemConfigReader(new DefaultConfigReader(), new SystemConfiguration());
            Assert.True(empty.ReadGlobalCatalogSetting());
            Assert.Equal(RecipientCacheRefreshWindow.DefaultValue.IntervalWindowLengthInMinutes, empty.ReadRecipientCacheRefreshInterval().IntervalWindowLengthInMinutes);
            Assert.Throws<ArgumentNullException>(() => new SystemConfigReader(new DefaultConfigReader(), null));
        }

        [Fact]
        public void UnsetDomainFallsBackAndGroupAttributesAreTrimmed()
        {
            var configuration = new SystemConfiguration
            {
                ActiveDirectorySettingsFeature = new ActiveDirectorySettingsFeature { DisplayActiveDirectoryGroupAttributes = "description; mail" }
            };
            var reader = new SystemConfigReader(new DefaultConfigReader(), configuration);

            Assert.Equal(Environment.UserDomainName, reader.ReadActiveDirectoryDomain());
            // Take(2) skips the fixed attributes appended after the configured ones.
            Assert.Equal(new[] { "description", "mail" }, reader.ReadReferencedGroupAttributes().Take(2));
        }
    }
}
