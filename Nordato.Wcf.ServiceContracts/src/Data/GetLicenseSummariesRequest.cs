/*
 * Asks for license summaries, carrying an optional Company string that is null when omitted.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetLicenseSummariesRequest : BaseGetRequest
    {
        [DataMember]
        public string Company { get; set; }
    }
}
