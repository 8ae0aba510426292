/*
 * Returns the requested profile as a ConfigContainer, which is null when the reply omits it.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetConfigurationProfileResponse : BaseGetResponse
    {
        [DataMember]
        public ConfigContainer ConfigurationProfile { get; set; }
    }
}
