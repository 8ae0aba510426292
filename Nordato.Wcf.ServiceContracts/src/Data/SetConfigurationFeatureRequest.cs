/*
 * Request applying one Feature to a configuration, derived directly from BaseRequest; both the
 * configuration id and the feature are required.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class SetConfigurationFeatureRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }

        [DataMember(IsRequired = true)]
        public Feature Feature { get; set; }
    }
}
