namespace Nordato.Wcf.ServiceContracts.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;
    using Nordato.Domain.Types.Api;

    /// <summary>
    /// The get products response.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetProductsResponse : BaseGetResponse
    {
        /// <summary>
        /// Gets or sets the products.
        /// </summary>
        [DataMember]
        public IEnumerable<Product> Products { get; set; }
    }
}
