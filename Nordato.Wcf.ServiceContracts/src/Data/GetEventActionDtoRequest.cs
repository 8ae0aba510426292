/*
 * Asks for one event action by EventActionId, which must be present to deserialize.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetEventActionDtoRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid EventActionId { get; set; }
    }
}
