namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.Runtime.Serialization;
    using Nordato.Domain.Types;

    /// <summary>
    /// The get products request.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data")]
    public class GetProductsRequest : BaseGetRequest
    {
        /// <summary>
        /// Gets or sets the product type.
        /// </summary>
        [DataMember(IsRequired = true)]
        public NordatoProduct ProductType { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ConfigurationVersion Version { get; set; }

        /// <summary>
        /// Product Id
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid ProductId { get; set; }

    }
}
