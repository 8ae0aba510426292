/*
 * Asks for a copy of the profile named by ProfileId, which must be present; NewProfileName may be
 * omitted and is then null.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ConfigurationProfileCopyRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ProfileId { get; set; }

        [DataMember(IsRequired = false)]
        public string NewProfileName { get; set; }
    }
}
