/*
 * Response adding a sequence of AuditProperty values to the inherited BaseGetResponse members, in
 * the same audit contract namespace as its request.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Nordato.Domain.Types.Auditing;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/audit")]
    public class GetAuditPropertiesResponse : BaseGetResponse
    {
        /// <summary>
        /// The audit properties.
        /// </summary>
        [DataMember]
        public IEnumerable<AuditProperty> AuditProperties { get; set; }
    }
}
