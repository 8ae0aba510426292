/*
 * Submits a license string and a cloud key, each optional and null when omitted.
 */
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class SetLicenseRequest : BaseRequest
    {
        public SetLicenseRequest()
        {
            // Clears the inherited IsAuditable flag for requests built in code; deserialized
            // copies do not run this.
            IsAuditable = false;
        }

        [DataMember]
        public string LicenseString { get; set; }

        [DataMember]
        public string CloudKey { get; set; }
    }
}
