/*
 * Asks for the draft of the profile identified by ProfileId, which deserialization requires to be
 * present.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class ConfigurationProfileDraftRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid ProfileId { get; set; }
    }
}
