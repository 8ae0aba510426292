namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The get feature settings request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeatureSettingsRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the feature setting id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureSettingId { get; set; }

        /// <summary>
        /// Gets or sets the feature setting definition id.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureSettingDefintionId { get; set; }

        /// <summary>
        /// Gets or sets the featureid.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid FeatureId { get; set; }
    }
}
