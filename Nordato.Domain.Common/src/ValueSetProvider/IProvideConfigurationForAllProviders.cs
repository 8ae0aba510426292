/*
 * Returns the value-set provider templates that are available for configuration.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    public interface IProvideConfigurationForAllProviders
    {
        List<ValueSetProviderTemplate> GetAvailableValueProviderConfiguration();
    }
}
