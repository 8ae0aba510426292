/*
 * Returns the configurations of the loaded value-set providers as a list.
 */
using System.Collections.Generic;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    public interface ILoadAllValueSetProviders
    {
        List<IProvideValueSetProviderConfiguration> GetAllLoadedProviders();
    }
}
