/*
 * Asks for one content validation setting by ContentValidationSettingId, which the message must
 * include.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentValidationSettingRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ContentValidationSettingId { get; set; }
    }

}
