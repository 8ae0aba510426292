/*
 * Links a configuration profile summary to a license summary; both are optional on the wire and
 * null when absent.
 */
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class SetConfigurationProfileLicenseRequest : BaseRequest
    {
        [DataMember]
        public ConfigContainerSummary ConfigurationProfileSummary { get; set; }

        [DataMember]
        public LicenseSummary LicenseSummary { get; set; }
    }
}
