/*
 * Abstract result filled by CoreService.PopulateCompatibility: whether the client version is
 * accepted, whether it equals the server namespace, and that namespace itself.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts {
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/c")]
    public abstract class BaseGetCompatibilityResponse : IGetCompatibilityResponse
    {
        [DataMember]
        public bool IsClientCompatible { get; set; }
        [DataMember]
        public bool IsClientLatestVersion { get; set; }

        [DataMember]
        public string ServerVersion { get; set; }
    }
}
