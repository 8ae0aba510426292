/*
 * Returns a global config container along with license details, and implements ILicenseResponse.
 */
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Licensing;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetGlobalConfigContainerResponse : BaseResponse, ILicenseResponse
    {
        [DataMember]
        public GlobalConfigContainer GlobalConfigContainer { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps the full License off the wire, so clients receive only
        /// LicenseSummary and see License as null after deserialization.
        /// </summary>
        [IgnoreDataMember]
        public License License { get; set; }

        [DataMember]
        public LicenseSummary LicenseSummary { get; set; }
    }
}
