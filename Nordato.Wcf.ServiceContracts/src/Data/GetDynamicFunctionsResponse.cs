/*
 * Returns dynamic functions as a sequence of DynamicFunctionReference, which is null rather than
 * empty when omitted.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetDynamicFunctionsResponse : BaseGetResponse
    {
        [DataMember]
        public IEnumerable<DynamicFunctionReference> DynamicFunctions { get; set; }
    }

}
