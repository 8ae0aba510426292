using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using log4net;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Common.Properties;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider.AD
{
    /// <summary>
    /// Value set provider for retrieving the attribute values of the current user context.
    /// </summary>
    [ValueSetProvider("{BB13DEC4-181D-42A7-A2E2-0F66065B0EB7}")]
    public sealed class ActiveDirectoryAttributeProvider : ActiveDirectoryProviderBase, IValueSetProvider
    {
        /// <summary>
        /// The name of the provider parameter used for the pattern matching against the user context group membership.
        /// </summary>
        public const string ActiveDirectoryParameterName = "ADAttribute";
        /// <summary>
        /// Parameter key read by ValidateValueSetInformation; it must match the template name in
        /// GetParameters or validation fails.
        /// </summary>
        private const string SplitMultivalueString = "SplitMultipleValues";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryAttributeProvider));

        /// <summary>
        /// Set during validation and read by the private GetValueSet, so each call must validate
        /// before building values. Concurrent calls on one instance share this field.
        /// </summary>
        private bool shouldParseMultiStrings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectoryAttributeProvider"/> class,
        /// creating the underlying provider information and specifying the underlying
        /// principal type to retrieve the attribute from.
        /// </summary>
        /// <param name="service">The directory service instance.</param>
        /// <param name="principalMethod">The method to use to retrieve the user principal.</param>
        /// <remarks>Should the principal method be specified as null, the method retrieving
        /// the current user context will be specified by default.
        /// </remarks>
        public ActiveDirectoryAttributeProvider(IActiveDirectoryService service, Func<UserPrincipal> principalMethod)
            : base(service, principalMethod)
        {
            // Parameters must be built here because the base validation compares submitted keys
            // against ProviderInfo.Parameters.
            this.ProviderInfo = new ValueSetProviderTemplate
            {
                Caption = Resources.VSProvider_Caption_ADAttribute,
                Description = Resources.VSProvider_Description_ADAttribute,
                Id = this.GetProviderId(this),
                Parameters = this.GetParameters()
            };
        }

        /// <summary>
        /// Gets the Id of the provider.
        /// </summary>
        public override Guid Id
        {
            get { return this.ProviderInfo.Id; }
        }

        /// <summary>
        /// Gets the provider instance.
        /// </summary>
        /// <returns>
        /// The <see cref="IValueSetProvider"/> instance.
        /// </returns>
        public override IValueSetProvider GetProvider()
        {
            return this;
        }

        /// <summary>
        /// Gets the value set for the Active Directory provider.
        /// </summary>
        /// <param name="id">The provider Id.</param>
        /// <param name="parameters">
        /// The user parameters to properly construct the value set. The following
        /// table lists the keys and values of the <paramref name="parameters"/> parameter:
        /// <list type="table">
        /// <listheader>
        /// <term>Name</term>
        /// <description>Description</description>
        /// </listheader>
        /// <item>
        /// <term>ADAttribute</term>
        /// <description>The attribute name for the current user object in Active Directory to search for.</description>
        /// </item>
        /// <item>
        /// <term>SplitMultipleValues</term>
        /// <description>A boolean value specifying whether to split multiple values.</description>
        /// </item>
        /// </list>
        /// </param>
        /// <returns>
        /// The <see cref="ProviderValueSet"/> instance.
        /// </returns>
        /// <exception cref="ValueSetProviderValidationException">Thrown if the
        /// validation of the input parameters fails.</exception>
        /// <exception cref="ValueSetProviderRuntimeException">Thrown if there is a
        /// problem retrieving the user context attribute from Active Directory to set
        /// the provider value set.</exception>
        public ProviderValueSet GetValueSet(Guid id, Dictionary<string, string> parameters)
        {
            // Validation runs first so that shouldParseMultiStrings holds this call's split flag
            // before any values are built.
            this.ValidateValueSetInformation(id, parameters);

            var username = this.DirectoryService.GetClientUserName();
            Logger.DebugFormat("Get the username: {0}.", username);
            ProviderValueSet valueset = null;

            try
            {
                Logger.DebugFormat("Get the attribute for user: {0}.", username);
                var attrName = parameters[ActiveDirectoryParameterName];
                var attrValue = this.DirectoryService.GetAttributeForLoginUser(username, attrName);

                // A null attribute value yields an empty value set, not null.
                valueset = this.GetValueSet(attrValue);
            }
            catch (ActiveDirectoryServiceException)
            {
                // We are squashing the Active Directory exceptions here since trying to read the user context attribute when no user
                // context exists on the system will generate exceptions. This does not assume that authentication fails, just means that 
                // the provider does not have any value to return.
                Logger.Debug("Could not get the attribute value from Active Directory.");
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped, with the original kept as the inner exception.
                throw new ValueSetProviderRuntimeException("The " + ex.GetType().FullName + " exception was caught when creating the provider value set. See inner exception for details", ex);
            }
            // Null when Active Directory raised an error; otherwise a value set that may be empty.
            return valueset;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It cannot be de-coupled reasonably at the moment.")]
        protected override void ValidateValueSetInformation(Guid providerId, Dictionary<string, string> parameters)
        {
            // The base check guarantees both parameter keys are present, so the indexer below
            // cannot throw for a missing key.
            base.ValidateValueSetInformation(providerId, parameters);

            bool split;
            // Unlike the group provider, an unparsable split flag is an error here rather than a
            // silent false.
            if (!Boolean.TryParse(parameters[SplitMultivalueString], out split))
            {
                throw new ValueSetProviderValidationException("The SplitMultipleValues parameter could not be parsed into a boolean value.");
            }
            this.shouldParseMultiStrings = split;
        }

        private ProviderValueSet GetValueSet(string attributeValue)
        {
            var valueSet = new ProviderValueSet { Values = new List<ProviderValue>() };
            // Shares the trimming and splitting rules with the group provider. Duplicates are not
            // removed here.
            valueSet.Values.AddRange(ActiveDirectoryGroupProvider.GetValuesFromAttributeValue(attributeValue, this.shouldParseMultiStrings).Select(n => new ProviderValue(n)));

            return valueSet;
        }

        /// <summary>
        /// The order and names here define what callers must pass; the base check requires exactly
        /// this many keys.
        /// </summary>
        private List<ParameterTemplate> GetParameters()
        {
            var parameterTemplates = new List<ParameterTemplate>();
            var attributeNameParameter = new ParameterTemplate
            {
                Name = ActiveDirectoryParameterName,
                Caption = "Active Directory Attribute",
                Description = "The attribute name for the current user object in Active Directory to search for."
            };
            parameterTemplates.Add(attributeNameParameter);

            var splitMultiStringParameter = new ParameterTemplate
            {
                Name = SplitMultivalueString,
                Caption = "Split Multiple Values",
                Description = "A boolean value specifying whether to split multiple values."
            };
            parameterTemplates.Add(splitMultiStringParameter);

            return parameterTemplates;
        }
    }
}
