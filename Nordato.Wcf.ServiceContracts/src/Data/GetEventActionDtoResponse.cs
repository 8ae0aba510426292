/*
 * Returns one EventActionDto; it derives directly from BaseResponse, not from BaseGetResponse.
 */
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetEventActionDtoResponse : BaseResponse
    {
        [DataMember]
        public EventActionDto EventAction { get; set; }
    }
}
