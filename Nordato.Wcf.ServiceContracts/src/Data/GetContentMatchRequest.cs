/*
 * Asks for one content match by ContentMatchId, which must be present on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentMatchRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ContentMatchId { get; set; }
    }
}
