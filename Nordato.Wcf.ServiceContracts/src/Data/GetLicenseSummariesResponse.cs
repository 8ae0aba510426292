/*
 * Returns license summaries as an IList, which is null when absent; BaseResponse is registered as
 * a known type.
 */
using Nordato.Domain.Types.Licensing;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    [KnownType(typeof(BaseResponse))]
    public class GetLicenseSummariesResponse : BaseResponse
    {
        [DataMember]
        public IList<LicenseSummary> LicenseSummaries { get; set; }
    }
}
