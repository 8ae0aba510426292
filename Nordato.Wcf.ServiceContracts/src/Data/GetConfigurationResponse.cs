namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types.Api.ProductFeatures;

    /// <summary>
    /// The get configuration response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetConfigurationResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        [DataMember]
        public ProductConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }
    }
}
