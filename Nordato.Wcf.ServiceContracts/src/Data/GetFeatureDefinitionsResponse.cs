namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api.ProductFeatures;

    /// <summary>
    /// The get feature definitions response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeatureDefinitionsResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the feature definitions.
        /// </summary>
        [DataMember]
        public IEnumerable<FeatureDefinition> FeatureDefinitions { get; set; }
    }
}
