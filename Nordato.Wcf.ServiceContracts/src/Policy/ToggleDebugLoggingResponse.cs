/*
 * Response with a status code and an error message, plus two empty subclasses for enable and
 * disable results. The subclasses add no members, so they differ from the base type and from each
 * other only in type name and contract name.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class EnableDebugLoggingResponse : ToggleDebugLoggingResponse
    {
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class DisableDebugLoggingResponse : ToggleDebugLoggingResponse
    {
    }

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class ToggleDebugLoggingResponse : BaseResponse
    {
        [DataMember]
        public PolicyResponseStatusCode StatusCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

    }
}
