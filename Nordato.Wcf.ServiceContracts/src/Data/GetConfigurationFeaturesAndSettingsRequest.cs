/*
 * Request selecting features of one configuration within a config container; both ids must be
 * present in the message or deserialization fails.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Wcf.ServiceContracts.Data
{
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetConfigurationFeaturesAndSettingsRequest : BaseGetRequest
    {
        [DataMember(IsRequired = true)]
        public Guid NordatoConfigurationId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid ConfigContainerId { get; set; }

        /// <summary>
        /// Optional, like the two flags below: when omitted it stays Guid.Empty and the flags stay
        /// false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureDefinitionGroupId { get; set; }

        [DataMember(IsRequired = false)]
        public bool IgnoreMasterFeature { get; set; }

        [DataMember(IsRequired = false)]
        public bool TopLevelFeaturesOnly { get; set; }
    }
}
