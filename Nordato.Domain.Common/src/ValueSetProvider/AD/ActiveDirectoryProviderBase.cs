using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Text;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider.AD
{
    /// <summary>
    /// Base implementation for the active directory value sets.
    /// </summary>
    public abstract class ActiveDirectoryProviderBase : IProvideValueSetProviderConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectoryProviderBase"/> class.
        /// </summary>
        /// <param name="service">The directory service instance.</param>
        /// <param name="principalMethod">The method to use to retrieve the user principal.</param>
        /// <exception cref="System.ArgumentNullException">The variable <paramref name="service"/> is null.</exception>
        /// <remarks>Should the principal method be specified as null, the method retrieving
        /// the current user context will be specified by default.
        /// </remarks>
        protected ActiveDirectoryProviderBase(IActiveDirectoryService service, Func<UserPrincipal> principalMethod)
        {
            // A missing service fails at construction rather than on first use.
            this.DirectoryService = service ?? throw new ArgumentNullException("service", "Access to the active directory service is required.");
            // When no principal method is given, the current process user principal is used.
            this.UserPrincipalMethod = principalMethod ?? (() => UserPrincipal.Current);
        }

        /// <summary>
        /// Gets the Id of the provider.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the Active Directory service.
        /// </summary>
        /// <remarks>The property is overridable and settable to make it easier
        /// in unit tests to inject policy sources.</remarks>
        public IActiveDirectoryService DirectoryService { get; protected internal set; }

        /// <summary>
        /// Gets the provider information for the Active Directory provider.
        /// </summary>
        public ValueSetProviderTemplate ProviderInfo { get; protected internal set; }

        /// <summary>
        /// Gets the method by which to retrieve the user principal.
        /// </summary>
        public Func<UserPrincipal> UserPrincipalMethod { get; protected internal set; }

        /// <summary>
        /// Gets the Value Set Provider configuration information.
        /// </summary>
        /// <returns>
        /// The <see cref="ValueSetProviderTemplate"/> instance.
        /// </returns>
        public ValueSetProviderTemplate GetConfiguration()
        {
            return this.ProviderInfo;
        }

        /// <summary>
        /// Gets the provider instance.
        /// </summary>
        /// <returns>
        /// The <see cref="IValueSetProvider"/> instance.
        /// </returns>
        public abstract IValueSetProvider GetProvider();

        /// <summary>
        /// Verifies the user context is valid.
        /// </summary>
        /// <exception cref="ValueSetProviderValidationException">Thrown if the
        /// current user context is not valid for the provider.</exception>
        protected void ValidateCurrentUserContextType()
        {
            try
            {
                // A false result is wrapped by the catch below, so callers see a runtime
                // exception, not a validation exception.
                if (!this.DirectoryService.GetWhetherCurrentUserContextIsValid())
                {
                    throw new ValueSetProviderValidationException("The current user context does not appear valid.");
                }
            }
            catch (Exception ex)
            {
                throw new ValueSetProviderRuntimeException("There was an " + ex.GetType().FullName + " exception when attenpting to read the current user context. See inner exception", ex);
            }
        }

        /// <summary>
        /// Gets the provider identifier for the active directory provider.
        /// </summary>
        /// <param name="provider">The value set provider requesting the id.</param>
        /// <returns>
        /// The unique identifier of the provider.
        /// </returns>
        /// <exception cref="ArgumentException">The value set node instance does
        /// not have a valid id, doesn't appear wired up correctly if coming from
        /// unity.</exception>
        protected Guid GetProviderId(IValueSetProvider provider)
        {
            // The id comes from the provider's ValueSetProvider attribute; a provider without one
            // cannot be constructed.
            var providerId = ValueSetProviderAttributeHelper.GetValueSetProviderId(provider);
            if (!providerId.HasValue)
            {
                throw new ArgumentException("No valid identifier could be found for this provider");
            }

            return providerId.Value;
        }

        /// <summary>
        /// Validates the <paramref name="parameters"/> parameter against
        /// the expectation of the provider.
        /// </summary>
        /// <param name="providerId">The provider id.</param>
        /// <param name="parameters">The parameters to the provider to
        /// validate.</param>
        /// <exception cref="ValueSetProviderValidationException">Thrown if there is a paramter 
        /// mis-match from the <paramref name="parameters"/> dictionary to the template parameters.</exception>
        protected virtual void ValidateValueSetInformation(Guid providerId, Dictionary<string, string> parameters)
        {
            // The id check runs before the null check, so a wrong id is reported even when
            // parameters are null.
            if (this.Id != providerId)
            {
                throw new ValueSetProviderValidationException("There is a valueset provider Id missmatch for " + this.ProviderInfo.Caption);
            }

            if (parameters == null)
            {
                throw new ValueSetProviderValidationException("No parameters were specified for " + this.ProviderInfo.Caption);
            }

            // The check demands an exact key count; extra keys fail even when all expected names
            // are present.
            var parameterCount = parameters.Count;
            var providerParameterCount = this.ProviderInfo.Parameters.Count;
            if (parameterCount != providerParameterCount)
            {
                // Builds a list of the expected names, for example "ADAttribute,
                // SplitMultipleValues", for the error message.
                var parameterNames = new StringBuilder();
                foreach (var p in this.ProviderInfo.Parameters)
                {
                    if (parameterNames.Length != 0)
                    {
                        parameterNames.Append(", ");
                    }
                    parameterNames.Append(p.Name);
                }
                throw new ValueSetProviderValidationException(string.Format("There was a different number of parameters ({0}) passed " +
                    "in from what the {1} provider is expecting ({2}). {3}", parameterCount, this.ProviderInfo.Caption, providerParameterCount, parameterNames));
            }

            foreach (var templateParameter in this.ProviderInfo.Parameters)
            {
                // Key lookup uses the dictionary's comparer, which is case-sensitive by default.
                if (!parameters.ContainsKey(templateParameter.Name))
                {
                    throw new ValueSetProviderValidationException("The parameter name " + templateParameter.Name + " could not be found in the parameters submitted.");
                }
            }
        }
    }
}
