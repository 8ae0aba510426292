/*
 * Response returning the available ValueSetProviderTemplate entries as a concrete List, on top of
 * the inherited BaseResponse members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Metadata
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class AvailableValueProvidersResponse : BaseResponse
    {
        [DataMember]
        public List<ValueSetProviderTemplate> ValueProviders { get; set; }
    }
}
