/*
 * Request to delete one dynamic property assignment, identified by its Guid within a
 * configuration; both ids must be present in the message.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class DeleteDynamicPropertyAssignmentDtoRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid DynamicPropertyAssignmentId { get; set; }
        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }
    }
}
