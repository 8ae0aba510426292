/*
 * Adds no members; only the inherited BaseGetRequest data is sent.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/audit")]
    public class GetAuditPropertiesRequest : BaseGetRequest
    {
    }
}
