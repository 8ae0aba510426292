/*
 * Returns one License; KnownType registers BaseResponse with the serializer for this contract.
 */
using Nordato.Domain.Types.Licensing;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    [KnownType(typeof(BaseResponse))]
    public class GetLicenseResponse : BaseResponse
    {
        [DataMember]
        public License License { get; set; }
    }
}
