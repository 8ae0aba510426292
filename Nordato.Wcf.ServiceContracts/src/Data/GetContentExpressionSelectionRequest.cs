/*
 * Asks for one content expression selection by ContentExpressionSelectionId, which must be present
 * to deserialize.
 */
using System;
using System.Runtime.Serialization;


namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentExpressionSelectionRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ContentExpressionSelectionId { get; set; }
    }
}
