/*
 * Response reporting whether configurations are ready to download; the flag is required in every
 * message.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetConfigurationsStateResponse : BaseGetResponse
    {
        [DataMember(IsRequired = true)]
        public bool ConfigurationsAreReadyForDownload { get; set; }
    }
}
