/*
 * Identifies a license by LicenseId or SerialNumber; both are optional, and each is Guid.Empty
 * when left out.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetLicenseRequest : BaseGetRequest
    {
        [DataMember]
        public Guid LicenseId { get; set; }

        [DataMember]
        public Guid SerialNumber { get; set; }
    }
}
