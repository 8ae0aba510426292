/*
 * Asks for profile summaries matching an optional ProfileName or ProfileId; an absent name is null
 * and an absent id is Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetConfigurationProfileSummariesRequest : BaseGetRequest
    {
        public GetConfigurationProfileSummariesRequest()
        {
            // by default, ask for a published profile
            IsPublished = true;
        }

        [DataMember(IsRequired = false)]
        public string ProfileName { get; set; }

        [DataMember(IsRequired = false)]
        public Guid ProfileId { get; set; }

        /// <summary>
        /// Defaults to true only through the constructor; a deserialized request missing this
        /// element gets false, because constructors are skipped.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsPublished { get; set; }
    }
}
