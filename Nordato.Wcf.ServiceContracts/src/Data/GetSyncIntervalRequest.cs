/*
 * Adds no members; only the inherited BaseGetRequest data is sent in the request.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetSyncIntervalRequest : BaseGetRequest
    {
    }
}
