/*
 * Returns one content expression selection; IsRequired means a reply lacking Selection fails to
 * deserialize.
 */
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;


namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentExpressionSelectionResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public ContentExpressionSelection Selection { get; set; }
    }
}
