/*
 * Declares a contract that returns a ProviderValueSet for a provider Guid and string-keyed
 * parameters.
 */
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using System;
using System.Collections.Generic;

namespace Nordato.Runtime.MetadataSystem.Data.SchemaSources
{
    public interface IValueSetProvider
    {
        ProviderValueSet GetValueSet(Guid providerId, Dictionary<string, string> parameters);
    }


}
