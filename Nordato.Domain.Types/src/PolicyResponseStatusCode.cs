/*
 * Outcome of a policy request, serialized by name; the zero default is Success.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public enum PolicyResponseStatusCode
    {
        [EnumMember] Success,
        [EnumMember] Failure,
        [EnumMember] InvalidRequest
    }
}
