/*
 * Returns a single ConfigContainerSummary, which is null when the reply leaves it out.
 */
using Nordato.Domain.Types.Api;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetConfigurationProfileSummaryResponse : BaseGetResponse
    {
        [DataMember]
        public ConfigContainerSummary ConfigurationProfileSummary { get; set; }
    }
}
