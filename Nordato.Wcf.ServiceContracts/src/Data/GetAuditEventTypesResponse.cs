/*
 * Response adding a sequence of AuditEventType values to the inherited BaseGetResponse members, in
 * the same audit contract namespace as its request.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Nordato.Domain.Types.Auditing;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/audit")]
    public class GetAuditEventTypesResponse : BaseGetResponse
    {
        /// <summary>
        /// The audit event types returned to the client.
        /// </summary>
        [DataMember]
        public IEnumerable<AuditEventType> AuditEventTypes { get; set; }
    }
}
