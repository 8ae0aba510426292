using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    /// <summary>
    /// Provides a management layer over the various <see cref="IValueSetProvider"/> types and their configurations
    /// </summary>
    public class ValueSetProviderManager : IManageValueProviders, ILoadAllValueSetProviders
    {
        private readonly Dictionary<Guid, IProvideValueSetProviderConfiguration> loadedProviders;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSetProviderManager"/> class.
        /// </summary>
        /// <param name="loader">Loader object that is responsible for loading the value set providers</param>
        /// <exception cref="System.ArgumentNullException">The loader that loads all available value set providers CANNOT be null</exception>
        public ValueSetProviderManager(ILoadAllValueSetProviders loader)
        {
            if (loader == null)
                throw new ArgumentNullException("loader", "The loader that loads all available value set providers CANNOT be null");

            loadedProviders = new Dictionary<Guid, IProvideValueSetProviderConfiguration>();
            // Providers are cached once at construction; later registrations are not picked up.
            loader.GetAllLoadedProviders().ForEach(AddValueSetProviderToInternalCache);
        }

        /// <summary>
        /// Gets the loaded value set providers
        /// </summary>
        /// <returns></returns>
        public List<IProvideValueSetProviderConfiguration> GetAllLoadedProviders()
        {
            return loadedProviders.Values.ToList();
        }

        /// <summary>
        /// Gets the provider based on the provider's unique id
        /// </summary>
        /// <param name="providerGuid">The provider unique identifier</param>
        /// <returns></returns>
        public IValueSetProvider GetTargetValueSetProvider(Guid providerGuid)
        {
            IProvideValueSetProviderConfiguration config;
            // An unknown Id yields null rather than an exception.
            return loadedProviders.TryGetValue(providerGuid, out config) ? config.GetProvider() : null;
        }

        /// <summary>
        /// Adds the value set provider to internal cache.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The value set provider configuration provider CANNOT be null value.
        /// The value set provider returned by the configuration was null. This is not allowed.</exception>
        private void AddValueSetProviderToInternalCache(IProvideValueSetProviderConfiguration config)
        {
            if (config == null)
                throw new ArgumentNullException("config", "A value set provider configuration provider CANNOT be null.");

            // GetProvider is called here and again on each lookup, so it must return a non-null
            // provider each time.
            if (config.GetProvider() == null)
                throw new ArgumentNullException("config", "The value set provider returned was null. This is not allowed.");

            // Dictionary.Add throws on duplicate Ids, so two providers with the same Id fail
            // construction.
            loadedProviders.Add(config.Id, config);
        }
    }
}
