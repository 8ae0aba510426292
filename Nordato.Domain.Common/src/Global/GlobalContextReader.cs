/*
 * Fills GlobalContext settings lazily from the system configuration and clears related caches. On
 * its first call, each Get method asks GetConfigurationSource for a source and writes the value it
 * reads through the GlobalContext setter, which raises the flag. It then returns the stored value,
 * and later calls return it without fetching. GetConfigurationSource calls the client data service
 * and uses DefaultConfigReader when the call throws or yields no SystemConfiguration.
 * ResetGlobalSettings overwrites all settings from one fetch, and GetSyncInterval can re-read on
 * request.
 */
namespace Nordato.Domain.Common.Global
{
    using System.Collections.Generic;
    using Nordato.Common;
    using Cache;
    using Nordato.Wcf.ServiceContracts.Data;
    using Nordato.Domain.Types.Api.ProductFeatures;

    using log4net;

    public static class GlobalContextReader
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GlobalContextReader));
        /// <summary>
        /// One shared defaults reader, used both as the fallback source and as the first argument
        /// to SystemConfigReader.
        /// </summary>
        private static readonly DefaultConfigReader DefaultConfig = new DefaultConfigReader();
        /// <summary>
        /// Clears the typed global config cache and the license and entity caches obtained from the
        /// service locator. GlobalContext is left untouched, so values already stored there stay
        /// set.
        /// </summary>
        public static void ClearGlobalConfiguration()
        {
            var cacheManager = new TypedGlobalCacheManager<Types.Api.GlobalConfigContainerBase>(NordatoServiceLocator.Instance.GetService<Nordato.Common.Cache.ICacheManager>());
            cacheManager.Clear();
            NordatoServiceLocator.Instance.GetService<ILicenseCacheManager>().Clear();
            NordatoServiceLocator.Instance.GetService<IEntityCacheRefresher>().Clear();
        }

        /// <summary>
        /// Fetches the configuration once and writes it into every GlobalContext setting except
        /// HasSyncSucceeded, raising each flag. If the fetch fails, every setting receives the
        /// DefaultConfigReader value, for example 15 for the sync interval.
        /// </summary>
        public static void ResetGlobalSettings()
        {
            var configurationSource = GetConfigurationSource();

            GlobalContext.Instance.ActiveDirectoryGroupAttributesQueries = configurationSource.ReadReferencedGroupAttributes();
            GlobalContext.Instance.ActiveDirectoryUserAttributesQueries = configurationSource.ReadReferencedUserAttributes();
            GlobalContext.Instance.GlobalCatalogForActiveDirectoryQueries = configurationSource.ReadGlobalCatalogSetting();
            GlobalContext.Instance.PersistenceCacheIntervalQueries = configurationSource.ReadPersistenceCacheInterval();
            GlobalContext.Instance.DomainForActiveDirectoryQueries = configurationSource.ReadActiveDirectoryDomain();
            GlobalContext.Instance.LoggedInUserCacheRefreshIntervalQueries = configurationSource.ReadLoggedInUserCacheRefreshInterval();
            GlobalContext.Instance.ActiveDirectoryTimeToDie = configurationSource.ReadActiveDirectoryTimeToDie();
            GlobalContext.Instance.SyncIntervalQueries = configurationSource.ReadSyncInterval();
            GlobalContext.Instance.RecipientCacheRefreshWindow = configurationSource.ReadRecipientCacheRefreshInterval();
            GlobalContext.Instance.ActiveDirectoryTimeToIdle = configurationSource.ReadActiveDirectoryTimeToIdle();
            GlobalContext.Instance.RecipientCacheMaximumSizeMegabytes =
                configurationSource.ReadRecipientCacheMaximumSizeMegabytes();
            GlobalContext.Instance.HealthCheckIntervalQueries = configurationSource.ReadHealthCheckInterval();
            GlobalContext.Instance.ActiveDirectoryClientTimeoutQueries = configurationSource.ReadActiveDirectoryClientTimeout();
            GlobalContext.Instance.DirectorySearcherClientTimeoutQueries = configurationSource.ReadDirectorySearcherClientTimeout();
        }

        /// <summary>
        /// Example: if nothing was written before, the first call fetches a source, stores say 20
        /// from the defaults and returns 20; later calls return 20 without contacting the service.
        /// </summary>
        public static int GetHealthCheckInterval()
        {
            // If it has NOT been set, get and persist it
            if (!GlobalContext.Instance.HealthCheckQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();

                GlobalContext.Instance.HealthCheckIntervalQueries = configurationSource.ReadHealthCheckInterval();
            }

            // Return the updated value
            return GlobalContext.Instance.HealthCheckIntervalQueries;
        }

        public static List<string> GetActiveDirectoryGroupAttributes()
        {
            // If it has NOT been set, get and persist it
            if (!GlobalContext.Instance.ActiveDirectoryGroupAttributeQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();

                GlobalContext.Instance.ActiveDirectoryGroupAttributesQueries = configurationSource.ReadReferencedGroupAttributes();
            }

            // Returns the list held by GlobalContext, not a copy, so edits by the caller change
            // the shared setting.
            return GlobalContext.Instance.ActiveDirectoryGroupAttributesQueries;
        }

        public static List<string> GetActiveDirectoryUserAttributes()
        {
            // If it has NOT been set, get and persist it
            if (!GlobalContext.Instance.ActiveDirectoryUserAttributeQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();

                GlobalContext.Instance.ActiveDirectoryUserAttributesQueries = configurationSource.ReadReferencedUserAttributes();
            }

            return GlobalContext.Instance.ActiveDirectoryUserAttributesQueries;
        }

        public static bool GetActiveDirectoryGlobalCatalog()
        {
            if (!GlobalContext.Instance.GlobalCatalogForActiveDirectoryQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();

                GlobalContext.Instance.GlobalCatalogForActiveDirectoryQueries = configurationSource.ReadGlobalCatalogSetting();
            }

            return GlobalContext.Instance.GlobalCatalogForActiveDirectoryQueries;
        }

        public static int GetPersistenceCacheInterval()
        {
            if (!GlobalContext.Instance.PersistenceCacheIntervalQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();
                GlobalContext.Instance.PersistenceCacheIntervalQueries = configurationSource.ReadPersistenceCacheInterval();
            }

            return GlobalContext.Instance.PersistenceCacheIntervalQueries;
        }

        public static string GetActiveDirectoryDomain()
        {
            if (!GlobalContext.Instance.DomainForActiveDirectoryQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();
                GlobalContext.Instance.DomainForActiveDirectoryQueries = configurationSource.ReadActiveDirectoryDomain();
            }

            return GlobalContext.Instance.DomainForActiveDirectoryQueries;
        }

        public static int GetLoggedInUserRefreshCacheInterval()
        {
            if (!GlobalContext.Instance.UserCacheRefreshIntervalQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();
                GlobalContext.Instance.LoggedInUserCacheRefreshIntervalQueries = configurationSource.ReadLoggedInUserCacheRefreshInterval();
            }

            return GlobalContext.Instance.LoggedInUserCacheRefreshIntervalQueries;
        }

        public static int GetActiveDirectoryTimeToDie()
        {
            // The flag is read through TimeToDieQueriesQueriesHasBeenSet, which the
            // ActiveDirectoryTimeToDie setter raises.
            if (!GlobalContext.Instance.TimeToDieQueriesQueriesHasBeenSet)
            {
                ISystemConfigSource configurationSource = GetConfigurationSource();
                GlobalContext.Instance.ActiveDirectoryTimeToDie = configurationSource.ReadActiveDirectoryTimeToDie();
            }

            return GlobalContext.Instance.ActiveDirectoryTimeToDie;
        }

        /// <summary>
        /// forceUpdate matters only once the interval has been stored. Then false returns the
        /// stored value and true fetches and overwrites it. Before the first write, both values
        /// fetch.
        /// </summary>
        public static int GetSyncInterval(bool forceUpdate)
        {
            if (!GlobalContext.Instance.SyncIntervalQueriesHasBeenSet)
            {
                ISystemConfigSource configurationSource = GetConfigurationSource();
                GlobalContext.Instance.SyncIntervalQueries = configurationSource.ReadSyncInterval();
            }
            else if (forceUpdate)
            {
                ISystemConfigSource configurationSource = GetConfigurationSource();
                GlobalContext.Instance.SyncIntervalQueries = configurationSource.ReadSyncInterval();
            }

            return GlobalContext.Instance.SyncIntervalQueries;
        }

        public static RecipientCacheRefreshWindow GetRecipientCacheRefreshWindow()
        {
            if (!GlobalContext.Instance.RecipientCacheRefreshIntervalHasBeenSet)
            {
                ISystemConfigSource configurationSource = GetConfigurationSource();

                GlobalContext.Instance.RecipientCacheRefreshWindow =
                    configurationSource.ReadRecipientCacheRefreshInterval();
            }

            // The window is held by reference, so a caller that changes its properties changes the
            // shared setting.
            return GlobalContext.Instance.RecipientCacheRefreshWindow;
        }

        public static int GetActiveDirectoryTimeToIdle()
        {
            if (!GlobalContext.Instance.ActiveDirectoryTimeToIdleHasBeenSet)
            {
                ISystemConfigSource configurationSource = GetConfigurationSource();
                GlobalContext.Instance.ActiveDirectoryTimeToIdle = configurationSource.ReadActiveDirectoryTimeToIdle();
            }

            return GlobalContext.Instance.ActiveDirectoryTimeToIdle;
        }

        public static int GetRecipientCacheMaximumSizeMegabytes()
        {
            if (!GlobalContext.Instance.RecipientCacheMaximumSizeMegabytesHasBeenSet)
            {
                ISystemConfigSource configurationSource = GetConfigurationSource();

                GlobalContext.Instance.RecipientCacheMaximumSizeMegabytes =
                    configurationSource.ReadRecipientCacheMaximumSizeMegabytes();
            }

            return GlobalContext.Instance.RecipientCacheMaximumSizeMegabytes;
        }

        public static int GetActiveDirectoryClientTimeout()
        {
            if (!GlobalContext.Instance.ActiveDirectoryClientTimeoutQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();
                GlobalContext.Instance.ActiveDirectoryClientTimeoutQueries = configurationSource.ReadActiveDirectoryClientTimeout();
            }

            return GlobalContext.Instance.ActiveDirectoryClientTimeoutQueries;
        }

        public static int GetDirectorySearcherClientTimeout()
        {
            if (!GlobalContext.Instance.DirectorySearcherClientTimeoutQueriesHasBeenSet)
            {
                var configurationSource = GetConfigurationSource();
                GlobalContext.Instance.DirectorySearcherClientTimeoutQueries = configurationSource.ReadDirectorySearcherClientTimeout();
            }

            return GlobalContext.Instance.DirectorySearcherClientTimeoutQueries;
        }

        /// <summary>
        /// Each call builds a request for the Admin product's current configuration and makes one
        /// service call. Nothing is cached here, so the Get methods avoid repeat calls only through
        /// the GlobalContext flags.
        /// </summary>
        private static ISystemConfigSource GetConfigurationSource()
        {
            SystemConfiguration systemConfiguration = null;

            try
            {
                // The using block disposes the proxy whether the call returns or throws.
                using (var proxy = NordatoServiceLocator.Instance.GetService<IClientDataService>())
                {
                    // The as cast yields null when the returned configuration is not a
                    // SystemConfiguration, and that takes the same fallback path as a failed call.
                    systemConfiguration = proxy.GetGlobalConfiguration(new GetGlobalConfigurationRequest { Product = Types.NordatoProduct.Admin, ConfigurationVersion = Types.ConfigurationVersion.Current }).Configuration as SystemConfiguration;
                }
            }
            catch (System.Exception e)
            {
                // The exception is logged at debug level and not rethrown, leaving
                // systemConfiguration null. The caller then stores the defaults and raises their
                // flags, so the Get methods don't retry until ResetGlobalSettings or a forced sync
                // read.
                Logger.DebugFormat("Could not get the System Configuration. Exception => {0}", e);
            }

            // A fetched configuration is wrapped together with the defaults in SystemConfigReader;
            // otherwise the defaults reader itself is returned.
            return systemConfiguration != null ? new SystemConfigReader(DefaultConfig, (systemConfiguration)) : (ISystemConfigSource)DefaultConfig;
        }
    }
}
