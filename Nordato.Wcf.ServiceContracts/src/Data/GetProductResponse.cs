namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get product response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetProductResponse : BaseGetResponse
    {

        /// <summary>
        /// Gets or sets the product.
        /// </summary>
        [DataMember]
        public Product Product { get; set; }
    }
}
