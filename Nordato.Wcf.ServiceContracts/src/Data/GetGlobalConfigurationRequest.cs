/*
 * Asks for the global configuration of one product at one configuration version; both members must
 * be present for the message to deserialize.
 */
using Nordato.Domain.Types;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetGlobalConfigurationRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public NordatoProduct Product { get; set; }
        [DataMember(IsRequired = true)]
        public ConfigurationVersion ConfigurationVersion { get; set; }
    }
}
