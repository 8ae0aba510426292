/*
 * Response whose single added flag reports whether configuration serialization has completed.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class SerializeConfigurationsResponse : BaseGetResponse
    {
        [DataMember]
        public bool IsSerializationComplete { get; set; }
    }
}
