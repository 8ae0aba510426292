using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using log4net;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Common.Network.ActiveDirectory;
using Nordato.Domain.Common.Properties;
using Nordato.Domain.Types.ActiveDirectory;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common.ValueSetProvider.AD
{
    /// <summary>
    /// Value set provider for retrieving Active Directory group membership.
    /// </summary>
    [ValueSetProvider("{966ADF75-0C03-4F49-8A96-2133BA128756}")]
    public sealed class ActiveDirectoryGroupProvider : ActiveDirectoryProviderBase, IValueSetProvider
    {
        /// <summary>
        /// The name of the parameter used for the pattern matching against the user context group membership.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Query", Justification = "This is a universal identifier representing a query that is mixed case, such as ADAttributeQuery, which would be fine being lower case.")]
        public const string AdAttributeQueryParameterName = "ADAttributeQuery";

        /// <summary>
        /// The name of the Active Directory attribute of interest to return from the group membership.
        /// </summary>
        public const string AdTargetAttributeName = "ADTargetAttributeName";
        /// <summary>
        /// Used in GetValueSet as an optional key, yet still listed in GetParameters, so the base
        /// count check requires it anyway.
        /// </summary>
        private const string SplitMultivalueString = "SplitMultipleValues";
        /// <summary>
        /// Each character of this string is a separator, because it goes through ToCharArray.
        /// </summary>
        private const string MultivalueStringSeparator = ";";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ActiveDirectoryGroupProvider));

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectoryGroupProvider"/> class,
        /// creating the underlying provider information and specifying the underlying
        /// principal type to retrieve the group membership from.
        /// </summary>
        /// <param name="service">The directory service instance.</param>
        /// <param name="principalMethod">The method to use to retrieve the user principal.</param>
        /// <remarks>Should the principal method be specified as null, the method retrieving
        /// the current user context will be specified by default.
        /// </remarks>
        public ActiveDirectoryGroupProvider(IActiveDirectoryService service, Func<UserPrincipal> principalMethod)
            : base(service, principalMethod)
        {
            this.ProviderInfo = new ValueSetProviderTemplate
            {
                Caption = Resources.VSProvider_Caption_ADGroupMembership,
                Description = Resources.VSProvider_Description_ADGroupMembership,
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
        /// <term>ADAttributeQuery</term>
        /// <description>The attribute value filter.</description>
        /// </item>
        /// <item>
        /// <term>ADTargetAttributeName</term>
        /// <description>The target attribute name returning the value(s) of interest
        /// for the valueset values.</description>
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
            // The base check requires all three template keys, including SplitMultipleValues.
            this.ValidateValueSetInformation(id, parameters);

            try
            {
                var targetAttributeName = parameters[AdTargetAttributeName];
                var searchTerm = parameters[AdAttributeQueryParameterName];
                IList<ActiveDirectoryGroup> userGroups = null;
                var username = this.DirectoryService.GetClientUserName();
                Logger.DebugFormat("Get the username: {0}.", username);
                userGroups = this.DirectoryService.GetGroupsForLoggedInUser(username, false);

                List<ActiveDirectoryGroup> filteredGroups = new List<ActiveDirectoryGroup>(this.DirectoryService.GetGroupsBySearchTerm(userGroups, searchTerm));
                bool split = false;
                if (parameters.ContainsKey(SplitMultivalueString))
                {
                    // An unparsable value leaves split false instead of raising a validation
                    // error.
                    Boolean.TryParse(parameters[SplitMultivalueString], out split);
                }
                 // Every failure inside this block, including directory errors, surfaces as a
                 // runtime exception, unlike the attribute provider.
                 return this.GetValueSet(filteredGroups, targetAttributeName, split);
            }
            catch (Exception ex)
            {
                throw new ValueSetProviderRuntimeException("The " + ex.GetType().FullName + " exception was caught when creating the provider value set. See inner exception for details", ex);
            }
        }

        /// <summary>
        /// Yields nothing for null or whitespace-only input. For example, " a; ;b " with split
        /// gives "a" and "b"; without split it gives "a; ;b".
        /// </summary>
        internal static IEnumerable<string> GetValuesFromAttributeValue(string attributeValue, bool split)
        {
            if (attributeValue != null)
            {
                if (split)
                {
                    foreach (var value in attributeValue.Split(MultivalueStringSeparator.ToCharArray()))
                    {
                        var inValue = value.Trim();
                        if (inValue.Length > 0)
                        {
                            yield return inValue;
                        }
                    }
                }
                else
                {
                    var inValue = attributeValue.Trim();
                    if (inValue.Length > 0)
                    {
                        yield return inValue;
                    }
                }
            }
        }

        /// <summary>
        /// Get a new instance of the value set for the active directory value set provider data.
        /// </summary>
        /// <param name="groups">The group listing.</param>
        /// <param name="targetAttributeName">The tareget attribute name that has the values of interest.</param>
        /// <param name="splitMultipleValues">Whether semicolons separate multiple values in a single string field.</param>
        /// <returns>The <see cref="ProviderValueSet"/> instance of the value set.</returns>
        private ProviderValueSet GetValueSet(IEnumerable<ActiveDirectoryGroup> groups, string targetAttributeName, bool splitMultipleValues)
        {
            var valueSet = new ProviderValueSet { Values = new List<ProviderValue>() };

            // Values keep first-seen order across groups.
            foreach (var group in groups)
            {
                // Groups that lack the target attribute are skipped, not treated as errors.
                if (group.Attributes.ContainsKey(targetAttributeName))
                {
                    foreach (var valueToAdd in GetValuesFromAttributeValue(group.Attributes[targetAttributeName], splitMultipleValues).Select(n => new ProviderValue(n)))
                    {
                        // Duplicates are dropped using string item-type equality; the check is
                        // linear, so the cost grows quadratically with the number of values.
                        if (!valueSet.Values.Any(existing => ItemType.String.AreValuesEqual(existing.ValueAsText, valueToAdd.ValueAsText)))
                        {
                            valueSet.Values.Add(valueToAdd);
                        }
                    }
                }
            }

            return valueSet;
        }

        private List<ParameterTemplate> GetParameters()
        {
            var parameterTemplates = new List<ParameterTemplate>();
            var groupName = new ParameterTemplate
            {
                Name = AdAttributeQueryParameterName,
                Caption = "Active Directory Attribute Query",
                Description = "The attribute query against the group membership(s) of the current user."
            };

            var targetAttribute = new ParameterTemplate
            {
                Name = AdTargetAttributeName,
                Caption = "Target Attribute Name",
                Description = "The name of the attribute of matched groups returning a value from; i.e name, cn, description, extensionAttribute1, etc."
            };

            var splitMultiStringParameter = new ParameterTemplate
            {
                Name = SplitMultivalueString,
                Caption = "Split Multiple Values",
                Description = "A boolean value specifying whether to split multiple values."
            };

            // This order is the order of ProviderInfo.Parameters.
            parameterTemplates.Add(groupName);
            parameterTemplates.Add(targetAttribute);
            parameterTemplates.Add(splitMultiStringParameter);

            return parameterTemplates;
        }
    }
}
