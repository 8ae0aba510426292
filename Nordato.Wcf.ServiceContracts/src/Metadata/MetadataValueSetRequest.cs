/*
 * Request and response pair for fetching a provider's value set. The request names the provider by
 * Guid and passes named string parameters; the response returns one ProviderValueSet.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Licensing;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class MetadataValueSetRequest : BaseRequest
    {
        [DataMember]
        public Guid ProviderId { get; set; }

        /// <summary>
        /// Keys are parameter names and values their string values; duplicate names are impossible
        /// in a Dictionary.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.Dictionary<string, string> ParameterValues { get; set; }
    }


    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class MetadataValueSetResponse : BaseResponse
    {
        [DataMember]
        public ProviderValueSet ValueSet { get; set; }
    }
}
