using System;

namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    /// <summary>
    /// ValueSetProviderTemplate Configuration Provider, a Factory to return ValueSetProviderTemplate objects
    /// </summary>
    public interface IProvideValueSetProviderConfiguration
    {
        /// <summary>
        /// The unique identifier for the provider
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Returns the ValueSetProviderTemplate
        /// </summary>
        /// <returns>ValueSetProviderTemplate object</returns>
        ValueSetProviderTemplate GetConfiguration();

        /// <summary>
        /// Provides an implementation of <see cref="IValueSetProvider"/> based upon the <see cref="ValueSetProviderTemplate"/> like AttributeSet, Registry, Site or Taxonomy
        /// </summary>
        /// <returns>The <see cref="IValueSetProvider"/> based upon the <see cref="ValueSetProviderTemplate"/> like AttributeSet, Registry, Site or Taxonomy</returns>
        IValueSetProvider GetProvider();
    }
}
