/*
 * Asks for the configuration id belonging to one product and version within a config container;
 * all three members are required, so a message missing any of them fails to deserialize.
 */
using Nordato.Domain.Types;
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetNordatoConfigurationIdForProductRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ConfigContainerId { get; set; }

        [DataMember(IsRequired = true)]
        public NordatoProduct ProductType { get; set; }

        [DataMember(IsRequired = true)]
        public ConfigurationVersion ConfigurationVersion { get; set; }
    }
}
