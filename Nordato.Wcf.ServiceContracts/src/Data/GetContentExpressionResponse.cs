/*
 * Returns the content expressions as an IList, which is null if the sender omits the element.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetContentExpressionResponse : BaseGetResponse
    {
        [DataMember]
        public IList<ContentExpression> Expressions { get; set; }
    }
}
