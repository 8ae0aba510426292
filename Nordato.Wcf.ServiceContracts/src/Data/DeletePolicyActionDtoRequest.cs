/*
 * Request to delete a policy action by its Guid within a configuration; both ids must appear for
 * deserialization to succeed.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeletePolicyActionDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid PolicyActionId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}
