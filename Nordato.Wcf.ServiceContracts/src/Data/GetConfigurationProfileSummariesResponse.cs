/*
 * Returns the matching profiles as a sequence of ConfigContainerSummary, which is null rather than
 * empty when omitted.
 */
using Nordato.Domain.Types.Api;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetConfigurationProfileSummariesResponse: BaseGetResponse
    {
        [DataMember]
        public IEnumerable<ConfigContainerSummary> ConfigurationProfileSummaries { get; set; }
    }
}
