/*
 * Implements IValueSetProvider by forwarding each request to the metadata service through a new
 * MetadataServiceClient, which is disposed after the call.
 */
using System;
using System.Collections.Generic;

using Unity;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Runtime.MetadataServices;

namespace Nordato.Runtime.MetadataSystem.Data.SchemaSources
{
    /// <summary>
    /// Provides a value set by contacting the Metadata.Service.
    /// </summary>
    public class MetadataServiceValueProvider : IValueSetProvider
    {
        [InjectionConstructor]
        public MetadataServiceValueProvider() { }

        ProviderValueSet IValueSetProvider.GetValueSet(Guid id, Dictionary<string, string> parameters)
        {
            using (var wcfProxy = new MetadataServiceClient())
            {
                // The parameters are copied into a new dictionary, and a null argument becomes an
                // empty one, so the request never carries a null dictionary.
                var providerParams = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();

                // The request is stamped with the current UTC time and the process user, written
                // as the domain name, a backslash and the user name.
                var response = wcfProxy.GetValueSet(new MetadataValueSetRequest
                    {
                        ProviderId = id,
                        ParameterValues = providerParams,
                        RequestReceivedAt = DateTime.UtcNow,
                        ServiceUser = Environment.UserDomainName + "\\" + Environment.UserName,
                    });
                // A failed call surfaces here as the exception thrown by
                // MetadataServiceClient.GetValueSet.
                return response.ValueSet;
            }
        }
    }
}
