namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get features request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeaturesRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the feature id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureId { get; set; }

        /// <summary>
        /// Gets or sets the nordato configuration id
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid NordatoConfigurationId { get; set; }

        /// <summary>
        /// Feature definition id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureDefinitionId { get; set; }
    }
}
