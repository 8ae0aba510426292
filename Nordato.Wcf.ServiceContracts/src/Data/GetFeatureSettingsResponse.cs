namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get feature settings response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeatureSettingsResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the feature settings.
        /// </summary>
        [DataMember]
        public IEnumerable<FeatureSetting> FeatureSettings { get; set; }
    }
}
