/*
 * Returns the configuration id, which is Guid.Empty when the reply omits it.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetNordatoConfigurationIdForProductResponse : BaseGetResponse
    {
        [DataMember]
        public Guid NordatoConfigurationId { get; set; }
    }
}
