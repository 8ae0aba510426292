namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api.ProductFeatures;

    /// <summary>
    /// The get configurations response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetConfigurationsResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the configurations.
        /// </summary>
        [DataMember]
        public IEnumerable<ProductConfiguration> Configurations { get; set; }
    }
}
