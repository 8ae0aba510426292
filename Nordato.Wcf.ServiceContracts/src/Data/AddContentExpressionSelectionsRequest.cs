/*
 * Request body carrying a list of content expression selections to add; the list is optional on
 * the wire and null when omitted.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class AddContentExpressionSelectionsRequest : BaseRequest
    {
        [DataMember]
        public List<ContentExpressionSelection> Selections { get; set; }
    }
}
