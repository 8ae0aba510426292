/*
 * Reply to a profile copy, returning the resulting profile as a ConfigContainer, which is null if
 * the sender leaves it out.
 */
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ConfigurationProfileCopyResponse : BaseGetResponse
    {
        [DataMember]
        public ConfigContainer ConfigurationProfile { get; set; }
    }
}
