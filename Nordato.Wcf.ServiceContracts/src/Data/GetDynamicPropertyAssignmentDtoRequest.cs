/*
 * Fetch request for a single dynamic property assignment, identified by a required Guid and built
 * on BaseGetRequest.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetDynamicPropertyAssignmentDtoRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid DynamicPropertyAssignmentId { get; set; }
    }
}
