/*
 * Asks for the policy actions of one configuration; an omitted NordatoConfigurationId deserializes
 * as Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetAllPolicyActionsRequest : BaseGetRequest
    {
        [DataMember]
        public Guid NordatoConfigurationId { get; set; }
    }
}
