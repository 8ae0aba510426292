/*
 * Request to create a named policy action under a parent rule, linked to an event action in a
 * given configuration.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class CreatePolicyActionDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ParentRuleId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid EventActionId { get; set; }

        /// <summary>
        /// Required means present only; an empty name is not rejected by the serializer.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}
