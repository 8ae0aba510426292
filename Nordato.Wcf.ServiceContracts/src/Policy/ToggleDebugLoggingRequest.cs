/*
 * Policy request asking to turn debug logging on or off; Enable is false when omitted, as it is
 * optional.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Nordato.Domain.Types.Licensing;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts.Policy
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class ToggleDebugLoggingRequest : BaseGetRequest
    {
        [DataMember]
        public bool Enable { get; set; }
    }
}
