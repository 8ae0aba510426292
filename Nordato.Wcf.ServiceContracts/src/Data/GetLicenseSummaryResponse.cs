/*
 * Returns one LicenseSummary, null when omitted, with BaseResponse registered as a known type.
 */
using Nordato.Domain.Types.Licensing;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    [KnownType(typeof(BaseResponse))]
    public class GetLicenseSummaryResponse : BaseResponse
    {
        [DataMember]
        public LicenseSummary LicenseSummary { get; set; }
    }
}
