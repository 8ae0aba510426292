/*
 * Looks up one configuration profile by ProfileName or ProfileId, both optional, so an absent name
 * is null and an absent id is Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetConfigurationProfileRequest : BaseGetRequest
    {
        public GetConfigurationProfileRequest()
        {
            // by default, ask for a published profile
            IsPublished = true;
        }

        [DataMember(IsRequired = false)]
        public string ProfileName { get; set; }

        [DataMember(IsRequired = false)]
        public Guid ProfileId { get; set; }

        /// <summary>
        /// True only for instances built in code; DataContractSerializer does not run constructors,
        /// so a received message without this element reads false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsPublished { get; set; }
    }
}
