/*
 * Request body carrying one content match to add; IsRequired makes deserialization fail when the
 * Match element is missing.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class AddContentMatchRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public ContentMatch Match { get; set; }
    }
}
