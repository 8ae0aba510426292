/*
 * Request naming a dynamic property, a rule and a configuration by id; all three are required, so
 * a message missing any fails deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class DynamicPropertyDeleteValidationRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid DynamicPropertyId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid RuleId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}
