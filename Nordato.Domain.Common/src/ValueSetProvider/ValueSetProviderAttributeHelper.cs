using System;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider
{
    /// <summary>
    /// Provides a helper to extract certain information from the value set providers assigned attribute
    /// </summary>
    public static class ValueSetProviderAttributeHelper
    {
        /// <summary>
        /// Gets the identifier of the value set provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <returns></returns>
        public static Guid? GetValueSetProviderId(IValueSetProvider provider)
        {
            // Only attributes declared on the runtime type itself are considered, not inherited
            // ones.
            var attribute = provider.GetType().GetCustomAttributes(false)
                .FirstOrDefault(instance => instance is ValueSetProviderAttribute) as ValueSetProviderAttribute;

            // A missing attribute gives Guid.Empty, not null, so callers checking HasValue never
            // see a missing Id.
            return attribute?.Id ?? Guid.Empty;
        }
    }
}
