using System;
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    /// <summary>
    /// Interface to be used by a value set provider.
    /// </summary>
    public interface IValueSetProvider
    {
        /// <summary>
        /// Gets a value set.
        /// </summary>
        /// <param name="id">ID of the value set to retrieve.</param>
        /// <param name="parameters">Parameters used in retrieving the value set.</param>
        /// <returns>Populated value set if available, otherwise null.</returns>
        ProviderValueSet GetValueSet(Guid id, Dictionary<string, string> parameters);
    }
}
