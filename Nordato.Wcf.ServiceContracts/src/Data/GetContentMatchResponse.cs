/*
 * Returns one content match; a reply without the Match element fails to deserialize because of
 * IsRequired.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentMatchResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public ContentMatch Match { get; set; }
    }
}
