/*
 * Returns the user's config container and license; unlike the by-product response, License here is
 * a DataMember and is serialized in full.
 */
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetLoggedInUserConfigurationContainerResponse : BaseGetResponse
    {
        [DataMember]
        public ConfigContainer ConfigurationContainer { get; set; }

        [DataMember]
        public License License { get; set; }
    }
}
