using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    /// <summary>
    /// Provides a factory to create
    /// </summary>
    public class ValueSetProviderFactory : ILoadAllValueSetProviders
    {
        private readonly IServiceLocator locator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSetProviderFactory"/> class.
        /// </summary>
        /// <param name="locator">The locator.</param>
        public ValueSetProviderFactory(IServiceLocator locator)
        {
            this.locator = locator;
        }

        /// <summary>
        /// Loads all value set providers
        /// </summary>
        /// <returns></returns>
        public List<IProvideValueSetProviderConfiguration> GetAllLoadedProviders()
        {
            // Returns every registered IProvideValueSetProviderConfiguration from the service
            // locator.
            return locator.GetAllInstances<IProvideValueSetProviderConfiguration>().ToList();
        }
    }
}
