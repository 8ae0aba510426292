using System;
using Nordato.Common.Cache;
using Nordato.Domain.Client;
using Nordato.Domain.Common.Cache;
using Nordato.Domain.Common.DataAccess;

namespace Nordato.Metadata.SDK
{
    /// <summary>
    /// A wrapper class to abstract the Tms Configuration Data Providers (user/machine...) from the Metadata plugin DLL
    /// </summary>
    public class TmsConfigurationCollectionProvider : IDisposable
    {
        /// <summary>
        /// Set once the first Dispose call has run, so the wrapped data provider is disposed at
        /// most once, however many times Dispose is called.
        /// </summary>
        private bool disposed;
        private readonly TmsConfigurationDataProvider tmsConfigurationDataProvider;

        /// <summary>
        /// Creates a new Tms Configuration Collection Provider
        /// </summary>
        /// <param name="packageName">Package to search for Settings</param>
        public TmsConfigurationCollectionProvider(string packageName)
        {
            // The provider and its whole cache chain are built once here and reused by every
            // GetTmsConfigurationCollection call on this instance.
            tmsConfigurationDataProvider = CreateTmsConfigurationDataProvider(packageName);
        }

        /// <summary>
        /// Creates a Tms Configuration Collection that wraps The Tms Configuration data and License
        /// </summary>
        /// <param name="configurationName">Setting package name</param>
        /// <returns></returns>
        public TmsConfigurationCollection GetTmsConfigurationCollection(string configurationName)
        {
            // Each call makes three separate lookups against the same configuration name, so one
            // call can return TMS data, TMI data and the licence read at slightly different
            // moments.
            return new TmsConfigurationCollection
                       {
                           TmsConfiguration = tmsConfigurationDataProvider.GetTmsConfiguration(configurationName),
                           TmiConfiguration = tmsConfigurationDataProvider.GetTmiConfiguration(configurationName),
                           License = tmsConfigurationDataProvider.GetLicense(configurationName),
                       };
        }

        /// <summary>
        /// Dispose() calls Dispose(true)
        /// </summary>
        public void Dispose()
        {
            // Calls the protected override - Dispose(bool disposing)
            this.Dispose(true);
            // Unclutter the finalizer - the object has been Disposed
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The bulk of the clean-up code is implemented in Dispose(bool)
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Repeated Dispose calls fall through to here and do nothing more.
            if (!this.disposed)
            {
                // The finalizer path passes false and must not touch the data provider, which may
                // already have been finalized.
                if (disposing)
                {
                    // dispose-only, i.e. non-finalizable logic
                    tmsConfigurationDataProvider.Dispose();
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// Builds the chain memory cache, entity cache manager, cached package provider, then
        /// configuration provider; each layer wraps the one before it.
        /// </summary>
        private TmsConfigurationDataProvider CreateTmsConfigurationDataProvider(string packageName)
        {
            // Entries go into the process-wide MemoryCache.Default as NotRemovable, so memory
            // pressure never evicts them and they are shared with every other user of the default
            // cache.
            var cacheManager = new CacheManager(System.Runtime.Caching.MemoryCache.Default, new System.Runtime.Caching.CacheItemPolicy
                                                                                                 {
                                                                                                     Priority = System.Runtime.Caching.CacheItemPriority.NotRemovable
                                                                                                 });
            var entityCacheManager = new EntityCacheManager(cacheManager);
            var nordatoPackageDataProvider = new NordatoPackageDataProvider(packageName);
            var cachedNordatoPackageDataProvider = new NordatoPackageDataProviderCache(nordatoPackageDataProvider, entityCacheManager);
            return new TmsConfigurationDataProvider(cachedNordatoPackageDataProvider);
        }
    }
}
