using System.Collections.Generic;
using log4net;
using System;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    /// <summary>
    /// Provides a proxy design pattern over the available value set providers
    /// </summary>
    public class ValueSetProviderProxy : IValueSetProvider, IProvideConfigurationForAllProviders
    {
        private readonly IManageValueProviders manager;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ValueSetProviderProxy));

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueSetProviderProxy"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <exception cref="System.ArgumentNullException">manager;The value set provider manager should NOT be null</exception>
        public ValueSetProviderProxy(IManageValueProviders manager)
        {
            this.manager = manager ?? throw new ArgumentNullException("manager", "The value set provider manager should NOT be null");
        }

        /// <summary>
        /// Gets the value set from the provider matching the unique identifier using the correct parameters.
        /// </summary>
        /// <param name="id">The provider unique identifier.</param>
        /// <param name="parameters">The parameters required for the provider</param>
        /// <returns></returns>
        public ProviderValueSet GetValueSet(Guid id, Dictionary<string, string> parameters)
        {
            // Unknown provider Ids give null without logging.
            var targetProvider = manager.GetTargetValueSetProvider(id);
            if (targetProvider == null)
                return null;

            ProviderValueSet valueSet = null;
            try
            {
                // Failures from the provider, including validation and runtime exceptions, are
                // logged and turned into a null result.
                valueSet = targetProvider.GetValueSet(id, parameters);
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to get value set from provider {id}", ex);
            }

            return valueSet;
        }

        public List<ValueSetProviderTemplate> GetAvailableValueProviderConfiguration()
        {
            var listOfTemplates = new List<ValueSetProviderTemplate>();

            // Collects each loaded provider's template; the order follows the manager's
            // dictionary.
            manager.GetAllLoadedProviders().ForEach(providerConfiguration => listOfTemplates.Add(providerConfiguration.GetConfiguration()));

            return listOfTemplates;
        }
    }
}
