namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get feature setting definitions response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeatureSettingDefinitionsResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the feature setting definitions.
        /// </summary>
        [DataMember]
        public IEnumerable<FeatureSettingDefinition> FeatureSettingDefinitions { get; set; }
    }
}
