/*
 * Adds no members; only the inherited BaseGetRequest data is sent.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetActiveDirectoryUserAttributesRequest : BaseGetRequest
    {
    }
}
