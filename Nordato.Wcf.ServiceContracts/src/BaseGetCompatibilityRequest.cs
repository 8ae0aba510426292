/*
 * Abstract base for compatibility requests, adding the ClientVersion string that
 * CoreService.PopulateCompatibility checks against known namespaces.
 */
using System.Runtime.Serialization;
using Nordato.Wcf.ServiceContracts.Data;

namespace Nordato.Wcf.ServiceContracts {
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public abstract class BaseGetCompatibilityRequest : BaseRequest, IGetCompatibilityRequest
    {

        [DataMember]
        public string ClientVersion { get; set; }
    }
}
