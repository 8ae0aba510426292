/*
 * Asks for one profile summary by optional name or id; IncludeNordatoProducts is false unless set,
 * since nothing assigns it.
 */
using System;
using System.Runtime.Serialization;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://schemas.example/ent/ws/1/d/data")]
    public class GetConfigurationProfileSummaryRequest : BaseGetRequest
    {
        public GetConfigurationProfileSummaryRequest()
        {
            // by default, ask for a published profile
            IsPublished = true;
        }

        [DataMember(IsRequired = false)]
        public string ProfileName { get; set; }

        [DataMember(IsRequired = false)]
        public Guid ProfileId { get; set; }

        /// <summary>
        /// The constructor sets true for requests built in code; a received message lacking this
        /// element deserializes it as false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsPublished { get; set; }

        [DataMember(IsRequired = false)]
        public bool IncludeNordatoProducts { get; set; }
    }
}
