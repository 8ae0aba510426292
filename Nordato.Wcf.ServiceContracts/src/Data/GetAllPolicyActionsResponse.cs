/*
 * Returns policy actions as a sequence of ExtendedActionReference, which is null rather than empty
 * when the element is absent.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetAllPolicyActionsResponse : BaseGetResponse
    {
        [DataMember]
        public IEnumerable<ExtendedActionReference> PolicyActions { get; set; }
    }
}
