/*
 * Asks to publish the profile identified by ProfileId, which must be present on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ConfigurationProfilePublishRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ProfileId { get; set; }
    }
}
