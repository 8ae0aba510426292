/*
 * Returns full licenses as an IList, which is null when the element is omitted; BaseResponse is a
 * known type.
 */
using Nordato.Domain.Types.Licensing;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    [KnownType(typeof(BaseResponse))]
    public class GetLicensesResponse : BaseResponse
    {
        [DataMember]
        public IList<License> Licenses { get; set; }
    }
}
