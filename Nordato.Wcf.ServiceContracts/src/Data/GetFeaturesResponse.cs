namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get features response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetFeaturesResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the features.
        /// </summary>
        [DataMember]
        public IEnumerable<Feature> Features { get; set; }
    }
}
