/*
 * Compatibility reply with no members of its own; all of them come from
 * BaseGetCompatibilityResponse.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetCompatibilityResponse : BaseGetCompatibilityResponse
    {
    }
}
