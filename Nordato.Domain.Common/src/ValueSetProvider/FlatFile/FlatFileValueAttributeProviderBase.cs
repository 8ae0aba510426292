using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using System.Text;

namespace Nordato.Domain.Common.ValueSetProvider.FlatFile
{
    /// <summary>
    /// Provides a base class for any flat file value set providers
    /// </summary>
    public abstract class FlatFileValueAttributeProviderBase : IProvideValueSetProviderConfiguration
    {
        /// <summary>
        /// Gets the provider unique identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the provider that does the actual work.
        /// </summary>
        /// <returns></returns>
        public abstract IValueSetProvider GetProvider();

        /// <summary>
        /// The provider information/metadata for this ValueSetProvider.
        /// </summary>
        /// <value>
        /// The provider information.
        /// </value>
        public ValueSetProviderTemplate ProviderInfo { get; protected internal set; }

        /// <summary>
        /// Gets the Value Set Provider configuration for this driver.
        /// </summary>
        /// <returns></returns>
        public ValueSetProviderTemplate GetConfiguration()
        {
            return ProviderInfo;
        }

        /// <summary>
        /// Gets the provider identifier from the provider attribute passed in specifically for this provider
        /// </summary>
        /// <param name="provider">The value set provider</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">No valid identifier could be found for this provider</exception>
        protected Guid GetProviderId(IValueSetProvider provider)
        {
            // Never null from the helper, so the HasValue check below does not fire; a missing
            // attribute yields Guid.Empty.
            var valueSetProviderId = ValueSetProviderAttributeHelper.GetValueSetProviderId(provider);

            if (!valueSetProviderId.HasValue)
                throw new ArgumentException("No valid identifier could be found for this provider");

            return valueSetProviderId.Value;
        }

        /// <summary>
        /// Rejects a mismatched provider Id, null parameters, a different parameter count, or a
        /// missing parameter name.
        /// </summary>
        protected virtual void ValidateValueSetInformation(Guid providerId, Dictionary<string, string> parameters)
        {
            if(Id != providerId)
                throw new ValueSetProviderValidationException("There is a valueset provider Id missmatch for " + ProviderInfo.Caption);

            if (parameters == null)
                throw new ValueSetProviderValidationException("No parameters were specified for " + ProviderInfo.Caption);

            // The count must match exactly, so extra parameters are rejected even when all
            // required names are present. For example, three parameters passed against two
            // expected fails with the list "FilePath, Header".
            if (parameters.Count != ProviderInfo.Parameters.Count)
            {
                var candidates = new StringBuilder();

                foreach (var parameter in ProviderInfo.Parameters)
                {
                    if (candidates.Length != 0)
                        candidates.Append(", ");

                    candidates.Append(parameter.Name);
                }

                throw new ValueSetProviderValidationException(
                    $"There was a different number of parameters ({parameters.Count}) passed in from what the {ProviderInfo.Caption} provider is expecting ({ProviderInfo.Parameters.Count}). {candidates}");
            }

            //Make sure the parameters that are required are actually passed in
            foreach (var parameter in ProviderInfo.Parameters)
            {
                // Names are compared with the dictionary's own comparer, which is case-sensitive
                // by default.
                if (!parameters.ContainsKey(parameter.Name))
                    throw new ValueSetProviderValidationException("The parameter name " + parameter.Name + " could not be found in the parameters submitted.");
            }
        }
    }
}
