/*
 * Names the license to delete by LicenseId, which is required; SerialNumber is optional and reads
 * as Guid.Empty when absent.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class DeleteLicenseRequest : BaseRequest
    {
        [DataMember(IsRequired = true)]
        public Guid LicenseId { get; set; }
        [DataMember]
        public Guid SerialNumber { get; set; }
    }
}
