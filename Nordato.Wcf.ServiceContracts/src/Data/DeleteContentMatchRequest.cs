/*
 * Request body carrying one content match to delete; a message without the Match element fails to
 * deserialize.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class DeleteContentMatchRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public ContentMatch Match { get; set; }
    }
}
