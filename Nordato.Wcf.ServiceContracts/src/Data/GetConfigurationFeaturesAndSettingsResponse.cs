using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Wcf.ServiceContracts.Data
{
    /// <summary>
    /// The features for a configuration.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/ent/ws/1/d/data")]
    public class GetConfigurationFeaturesAndSettingsResponse : BaseGetResponse
    {
        /// <summary>
        /// Has a DataMember attribute, so it is serialized.
        /// </summary>
        [DataMember]
        public IList<Feature> Features { get; set; }
    }
}
